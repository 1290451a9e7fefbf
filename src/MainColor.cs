/*
 * Sets this renderer's material colour to the level colour GameCtl returns for the root object's
 * name, once at Start and then every frame while visible. The isupdate flag keeps one update
 * coroutine alive, and OnBecameInvisible ends it. Subclasses override setColor to use another
 * colour.
 */
using UnityEngine;
using System.Collections;

namespace TORVARIO
{
    public class MainColor : MonoBehaviour
    {
        protected Renderer rend;
        protected bool isupdate;
        protected virtual void Start()
        {
            rend = GetComponent<Renderer>();
            setColor();
        }

        protected virtual void OnBecameVisible()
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

        protected IEnumerator onupdate()
        {
            while (isupdate)
            {

                setColor();
                yield return null;
            }

        }

        protected virtual void setColor()
        {
            rend.material.SetColor("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
        }



    }
}
