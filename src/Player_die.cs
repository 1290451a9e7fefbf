/*
 * Reports the end of the death effect to GameCtl through onPop_relife.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Player_die : MonoBehaviour
    {


        public void onEffectEnd()
        {
            GameCtl.instance.onPop_relife();
        }
    }
}
