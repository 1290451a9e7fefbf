/*
 * Standalone shake with the same decaying position and rotation modes as CameraCtl, but it
 * captures the object's position when a shake begins and restores it at the end. The DoShake_*
 * methods choose the mode and side, DoShake sets strength and starts it, and Update applies the
 * shake each frame until intensity reaches zero or below.
 */
using UnityEngine;
namespace TORVARIO
{
    public class ShakeCamera : MonoBehaviour
    {

        public  bool   shakePosition ;
        public  bool   shakeRotation ;
        Vector3 OriginalPos;
        Quaternion OriginalRot;
        public  bool   isShakeRunning;
        public  float  shakeIntensity = 50;
        public  float  shakeDecay = 10;
        bool isPosLeft = true;
        bool isRotLeft = true;
        public void DoShake_L(float _shakeIntensity = 5, float _shakeDecay = 2.5f)
        {
            shakeRotation = false;
            shakePosition = true;
            isPosLeft = true;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_R(float _shakeIntensity = 5, float _shakeDecay = 2.5f)
        {
            shakeRotation = false;
            shakePosition = true;
            isPosLeft = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_Rot_L(float _shakeIntensity = 0.02f, float _shakeDecay = 0.01f)
        {
            isRotLeft = true;
            shakeRotation = true;
            shakePosition = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_Rot_R(float _shakeIntensity = 0.02f, float _shakeDecay = 0.01f)
        {
            isRotLeft = false;
            shakeRotation = true;
            shakePosition = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }

        /// <summary>
        /// A retrigger during a shake resets intensity and decay but keeps the first captured
        /// position, so overlapping shakes return to the pre-shake point.
        /// </summary>
        void DoShake(float _shakeIntensity = 5, float _shakeDecay = 5)
        {
            shakeIntensity = _shakeIntensity;
            shakeDecay = _shakeDecay;
            if (isShakeRunning)
                return;
            OriginalPos = transform.position;
            // Identity is stored, not the current rotation, so the end of any shake clears an
            // existing rotation.
            OriginalRot = Quaternion.identity;
            isShakeRunning = true;
        }
     
        void Update()
        {
            if (isShakeRunning)
            {
                if (shakeIntensity > 0)
                {
                    if (shakePosition == true)
                    {
                        float tem = shakeIntensity;
                        if (isPosLeft == false) tem = -tem;
                        // Only x is offset from the captured x; y and z keep whatever they are
                        // now.
                        transform.position = new Vector3(tem + OriginalPos.x, transform.position.y, transform.position.z);
                    }
                    if (shakeRotation == true)
                    {

                        transform.rotation = new Quaternion(OriginalRot.x, OriginalRot.y, OriginalRot.z + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity), OriginalRot.w);
                    }

                    // With the rotation defaults of 0.02 and 0.01 at 60 fps, intensity drops about
                    // 0.0083 per frame: 0.0117, 0.0033, then below zero, three frames.
                    shakeIntensity -= shakeDecay * Time.deltaTime * 50;
                }else
                {
                    // The whole captured position is restored, including y and z that may have
                    // changed during the shake.
                    transform.position = OriginalPos;
                    transform.rotation = OriginalRot;
                    isShakeRunning = false;
                }
            }
        }
    }
}
