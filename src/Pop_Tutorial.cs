/*
 * Runs a scripted tutorial as numbered steps. onBegin shows the overlay and starts step 0. Each
 * step waits, plays a hand animation and sets Direction_move_Tutorial and isLimitDoubleTap to the
 * input it expects. onSteping hides the hand and allows no direction while a move plays out, and
 * onStepComplete advances the step until step 7 ends the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace TORVARIO
{
    public class Pop_Tutorial : MonoBehaviour
    {
        [HideInInspector]
        public Direction_move Direction_move_Tutorial = Direction_move.NONE;

        [HideInInspector]
        public bool isLimitDoubleTap = true;
        public Animator anmiator;
        public ModelWindow modelWindow;
        public Image background;
        string currentAnimator;

        int currentStep;
        // Use this for initialization
        void Start()
        {
            GetComponent<Image>().enabled = false;
        }

        public void onBegin()
        {
            GetComponent<Image>().enabled = true;
            background.enabled = true;
            modelWindow.OnTrigger(true);
            currentStep = 0;
            StartCoroutine(onStepStart());
        }
        public void onEnd()
        {
            modelWindow.OnTrigger(false);
            GameCtl.instance.isBeginPlay = true;
        }

        /// <summary>
        /// Steps 0 to 3 run up, left, up and right. Steps 4 to 6 fall to the last branch, which
        /// hides the background, plays no animation and allows any direction. Step 7 shows the
        /// double-tap animation and is the only step with isLimitDoubleTap false.
        /// </summary>
        IEnumerator onStepStart()
        {
            if (currentStep == 0)
            {
                // The first step waits 2 seconds; later steps wait 0.5.
                yield return new WaitForSeconds(2);
                anmiator.Play("pop_Tutorial_up");
                isLimitDoubleTap = true;
                Direction_move_Tutorial = Direction_move.Top;
            }
            else if (currentStep == 1)
            {
                yield return new WaitForSeconds(0.5f);
                anmiator.Play("pop_Tutorial_left");
                isLimitDoubleTap = true;
                Direction_move_Tutorial = Direction_move.Left;
            }
            else if (currentStep == 2)
            {
                yield return new WaitForSeconds(0.5f);
                anmiator.Play("pop_Tutorial_up");
                isLimitDoubleTap = true;
                Direction_move_Tutorial = Direction_move.Top;
            }
            else if (currentStep == 3)
            {
                yield return new WaitForSeconds(0.5f);
                anmiator.Play("pop_Tutorial_right");
                isLimitDoubleTap = true;
                Direction_move_Tutorial = Direction_move.Right;
            }
            else if (currentStep == 7)
            {
                background.enabled = true;
                yield return new WaitForSeconds(0.5f);
                anmiator.Play("pop_Tutorial_DoubleTap");
                isLimitDoubleTap = false;
                Direction_move_Tutorial = Direction_move.NONE;
            }
            else
            {
                background.enabled = false;
                isLimitDoubleTap = true;
                Direction_move_Tutorial = Direction_move.ANY;
            }

        }

        public void onSteping()
        {
            anmiator.Play("pop_Tutorial_hideHand");
            isLimitDoubleTap = true;
            Direction_move_Tutorial = Direction_move.NONE;
        }

        /// <summary>
        /// isTutorial comes back false only when step 7 completes, after onEnd has called
        /// modelWindow.OnTrigger(false) and set GameCtl.isBeginPlay.
        /// </summary>
        public void onStepComplete(out bool isTutorial)
        {
            if (currentStep == 7)
            {
                isTutorial = false;
                onEnd();
                return;
            }

            isTutorial = true;
            currentStep++;

            StartCoroutine(onStepStart());
        }

    }
}
