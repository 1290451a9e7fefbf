/*
 * Produces a colour that swings back and forth between startColor and endColor and exposes it as
 * currentColor. A coroutine moves the blend factor t by colorSpeedTime every repeattime seconds
 * and reverses direction at either end. It runs while _isStart is true, and onStart and onStop
 * switch it on and off.
 */
using UnityEngine;
using System.Collections;
namespace TORVARIO
{
    public class AnimationColorCtl : MonoBehaviour
    {
        public Color startColor = new Color32(255, 230, 00, 255);
        public Color endColor;

        private HSBColor startColor_HSB;
        private HSBColor endColor_HSB;

        private LABColor startColor_LAB;
        private LABColor endColor_LAB;

        public float colorSpeedTime = 0.1f;

        private float t;
        public Color currentColor;
        public float repeattime = 0.05f;
        private WaitForSeconds wait;

        bool startToEnd = true;

        bool _isStart = true;


        void Start()
        {

            if (isStart)
            {
                onStart();
            }
        }

        public bool isStart
        {
            get { return _isStart; }

        }
        IEnumerator onChangeColor()
        {
            // The wait is built once per loop start, so a later change to repeattime only applies
            // after onStart runs again.
            wait = new WaitForSeconds(repeattime);
            while (_isStart)
            {
                currentColor = Color.Lerp(startColor, endColor, t);

                if (startToEnd)
                {
                    t += colorSpeedTime;
                }
                else
                {
                    t -= colorSpeedTime;
                }

                // The reversal is only decided after t has already stepped past 1, so with a step
                // of 0.1 the top is reached at about 1.1. Color.Lerp clamps that to endColor, so
                // the colour holds there for a tick before t falls.
                if (t > 1)
                {
                    startToEnd = false;
                }
                else if (t <= 0)
                {
                    startToEnd = true;
                }

                yield return wait;
            }

        }

        public void onStart()
        {
            _isStart = true;

            // A loop still running, or still waiting after onStop, is stopped first, so only one
            // loop moves t.
            StopAllCoroutines();
            StartCoroutine(onChangeColor());
        }

        public void onStop()
        {
            _isStart = false;
        }
    }
}
