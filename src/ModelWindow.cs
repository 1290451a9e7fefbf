/*
 * Moves its window under the popwindow parent on Awake. It forwards open and close requests for
 * that window to the ModelWindowCtl singleton, either as a toggle or as an explicit state.
 */
using UnityEngine;


namespace TORVARIO
{
    public class ModelWindow : MonoBehaviour
    {

        public GameObject popwindow;
        public GameObject window;


        void Awake()
        {

            window.transform.SetParent(popwindow.transform);
        }


        //开窗或关窗,开关的动画确定
        public void OnTrigger()
        {
            ModelWindowCtl.instance.OnTrigger(window);

        }

        //开窗或关窗,开关的动画确定
        public void OnTrigger(bool isActive)
        {

            ModelWindowCtl.instance.OnTrigger(window, isActive);

        }

    }
}
