/*
 * Pause pop-up. Opening it pauses the game through GameCtl. Each button records an action (replay,
 * go home or resume) and plays the pop-up backwards; when that finishes, the recorded action is
 * sent to GameCtl. isClick blocks further presses from the first click until the close completes.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Pop_pause : Pop_base
    {
        /// <summary>
        /// Holds the chosen action between the click and the end of the closing animation.
        /// </summary>
        private Clicktype_gameState clicktype;

        private bool isClick = false;

        //检查bug,防止二次点击

        protected override void onPlay()
        {
            base.onPlay();

            //  暂停游戏
            GameCtl.instance.onClicktype_gameState(Clicktype_gameState.pause);


        }
        protected override void onPlay_backwards()
        {
            base.onPlay_backwards();
            // Jumps the current state to its end so the negative speed runs it back to the start.
            Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 1);
        }
        protected override void onComplete_backwards()
        {
            base.onComplete_backwards();
            GameCtl.instance.onClicktype_gameState(clicktype);

            // Reset only after the state change, so a second press during the closing animation is
            // ignored.
            isClick = false;
        }

        public void onClick_replay()
        {
            if (isClick == true)
            {
                return;
            }

            isClick = true;

            clicktype = Clicktype_gameState.replay;
            onShowPop(true);

        }

        public void onClick_gohome()
        {
            if (isClick == true)
            {
                return;
            }
            isClick = true;

            clicktype = Clicktype_gameState.gohome;
            onShowPop(true);

        }

        public void onClick_resume()
        {
            if (isClick == true)
            {
                return;
            }
            isClick = true;

            clicktype = Clicktype_gameState.resume;
            onShowPop(true);
        }

    }
}
