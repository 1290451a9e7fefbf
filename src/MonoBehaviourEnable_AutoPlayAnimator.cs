/*
 * Each time the object is enabled, plays the Animator state named in anmiator_state on the same
 * GameObject.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
    public class MonoBehaviourEnable_AutoPlayAnimator : MonoBehaviour
    {
        public string anmiator_state;

        void OnEnable()
        {

            GetComponent<Animator>().Play(anmiator_state);
        }


    }
}
