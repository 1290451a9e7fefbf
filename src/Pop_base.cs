/*
 * Base class for animated pop-ups. onShowPop plays the Animator forward or backward through the
 * "speed" parameter, and opening registers the window with ModelWindow.
 * Animator_Complete_backwards calls onComplete_backwards only when the current run was backwards;
 * that method closes the window. Subclasses override it to continue or redirect after closing.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Pop_base : MonoBehaviour
    {
        public Animator Animator_UI;
        public ModelWindow modelWindow;

        protected bool isbackwards = false;

        public void onShowPop(bool isbackwards = false)
        {
            // Stored before playing so Animator_Complete_backwards can tell a closing run from an
            // opening one.
            this.isbackwards = isbackwards;

            if (isbackwards)
            {
                onPlay_backwards();
            }
            else
            {
                onPlay();
            }




        }
        public virtual void onClick_hide()
        {
            onShowPop(true);

        }

        protected virtual void onPlay()
        {
            modelWindow.OnTrigger(true);
            Animator_UI.SetFloat("speed", 1);

        }

        protected virtual void onPlay_backwards()
        {
            Animator_UI.SetFloat("speed", -1);

        }

        protected void onPlayPos(float normalizedTime)
        {
            Animator_UI.SetFloat("speed", 0);
            // Speed 0 freezes the current state at normalizedTime; a value of 1 shows its last
            // frame.
            Animator_UI.Play(Animator_UI.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, normalizedTime);

        }

        public void Animator_Complete_backwards()
        {

            if (isbackwards == true)
            {
                // Cleared before the override runs, so a repeated completion event does nothing
                // and a subclass that reopens starts in a forward state.
                isbackwards = false;
                onComplete_backwards();

            }

        }

        protected virtual void onComplete_backwards()
        {

            Animator_UI.SetFloat("speed", 0);
            modelWindow.OnTrigger(false);
        }	
    }
}
