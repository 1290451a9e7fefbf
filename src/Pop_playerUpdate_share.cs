/*
 * Share prompt shown after a level-up. Both buttons record the choice and close the pop-up. After
 * the close animation, "no" calls callbackcomplete at once. "Share" opens the share pop-up and
 * calls callbackcomplete only when its Pop_share_Close event arrives.
 */
using UnityEngine;
using System;

namespace TORVARIO
{
    public class Pop_playerUpdate_share : Pop_base
    {

        public System.Action callbackcomplete;

        bool isShare;

        protected override void onPlay_backwards()
        {
            base.onPlay_backwards();
            // Starts the named state at its end so the negative speed set by the base plays it
            // back.
            Animator_UI.Play("playerUpdate_share", 0, 1);

        }

        public void onClick_share()
        {

            isShare = true;

            onClick_hide();
        }
        public void onClick_no()
        {

            isShare = false;

            onClick_hide();
        }

        protected override void onComplete_backwards()
        {
            base.onComplete_backwards();
            //结束之后,分享,有的话

            //如果是分享，动画播放完后需激活分享
            if (isShare)
            {
                // Subscribed before the share pop-up opens so its close event cannot be missed;
                // the handler unsubscribes itself, so each share handles exactly one close.
                EventManager.StartListening(LevelEvent.Pop_share_Close, onPop_share_Close);

                GameCtl.instance.UiCtl.onClick_Show_pop_share();
            }
            else
            {
                callbackcomplete();
            }
        }

        //面板关闭
        void onPop_share_Close()
        {

            //分享界面关闭，事件返回
            EventManager.StopListening(LevelEvent.Pop_share_Close, onPop_share_Close);
            callbackcomplete();
        }
    }
}
