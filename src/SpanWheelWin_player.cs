/*
 * Restarts the Animator's Idle state from time zero on layer 0 whenever enabled.
 */
using UnityEngine;
namespace TORVARIO
{
    public class SpanWheelWin_player : MonoBehaviour
    {

        void Start()
        {

        }
        void OnEnable()
        {
            GetComponent<Animator>().Play("Idle",0,0);
        }
    }
}
