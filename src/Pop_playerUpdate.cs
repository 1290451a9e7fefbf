/*
 * Level-up pop-up. Opening plays the star effect and checks each child of characters; the first
 * one for which getIsUnlock_Equal holds adds to the character unlock count, saves and shows
 * maskUnLock. onClick resets the effect and closes the pop-up. When the backward run ends, the
 * base closes the window and callback_Animator_Complete_backwards runs.
 */
using UnityEngine;
using System;

namespace TORVARIO
{
    public class Pop_playerUpdate : Pop_base
    {
        /// <summary>
        /// Must be assigned before the pop-up closes, because it is invoked right after the base
        /// close.
        /// </summary>
        public Action callback_Animator_Complete_backwards;

        public Animator AnimatorUpdateEffect;
        public GameObject maskUnLock;

        public Transform characters;

        public void onClick()
        {
            AnimatorUpdateEffect.Play("idle");
            onClick_hide();

        }

        protected override void onPlay()
        {
            base.onPlay();
            AnimatorUpdateEffect.Play("star_full", 0, 0f);


            onShowCharacterUnlockText();


        }
        //显示角色解锁提示
        void onShowCharacterUnlockText()
        {
            bool isUnlock = false;
            foreach (Transform t in characters)
            {
                if (GameCtl.instance.dataCtl.getIsUnlock_Equal(t.GetComponent<Pop_character_buy>().idlevel_unlock))
                {
                    //更新解锁的物品的数量
                    GameCtl.instance.dataCtl.Add_itemdata_Character_unlock_number();
                    Service.instance.saveuseritemdata();


                    isUnlock = true;
                    // Stops at the first match, so the count grows by at most one per opening even
                    // if several characters share that level.
                    break;
                }
            }
            maskUnLock.SetActive(isUnlock);
        }


        protected override void onPlay_backwards()
        {
            base.onPlay_backwards();
            Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 1f);


        }

        protected override void onComplete_backwards()
        {
            base.onComplete_backwards();

            callback_Animator_Complete_backwards();
        }

    }
}
