/*
 * Tints this object's material every frame with GameCtl's shared animation colour, but only while
 * the renderer is visible. Visibility callbacks start and stop one coroutine, and the isupdate
 * flag keeps it to a single loop. Subclasses pick another colour by overriding setColor.
 */
using UnityEngine;
using System.Collections;

namespace TORVARIO
{
    public class AnimationColor : MonoBehaviour
    {
        protected Material material;
        private bool isupdate;


        // Use this for initialization
        void Start()
        {
            Renderer rend = GetComponent<Renderer>();
            material = rend.material;
            // OnBecameVisible is called by hand here so that an object already on screen at Start
            // also starts its loop.
            if (rend.isVisible)
            {
                OnBecameVisible();
            }


        }
        void OnBecameVisible()
        {
            if (!isupdate)
            {
                isupdate = true;
                StartCoroutine(onupdate());
            }

        }
        void OnBecameInvisible()
        {
            isupdate = false;
        }

        IEnumerator onupdate()
        {
            while (isupdate)
            {

                setColor();
                yield return null;
            }

        }

        protected virtual void setColor()
        {
            material.SetColor("_Color", GameCtl.instance.animationColor);
        }
    }
}
