/*
 * Trigger that, when actions are allowed, hides the grandparent's renderer, plays a sound and two
 * seconds later starts the run animation; onKill destroys this object.
 */
using System.Collections;
using UnityEngine;
namespace TORVARIO
{
    public class Prop_longsnakeCtl : MonoBehaviour, IPlayerTrigger
    {


        bool isKill;
        private void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }
       
        public void onPlayerTrigger()
        {
            // Triggers are ignored while GameCtl reports that actions are not allowed.
            if(!GameCtl.instance.isCanAction )
            {
                return;
            }
            // Requires a Renderer two parents up.
            transform.parent.parent.GetComponent<Renderer>().enabled = false;
            StartCoroutine(onPlaySound());
        }
        IEnumerator onPlaySound()
        {
            GameCtl.instance.playerTriggerSound.onPlaySound("prop_longsnake");
            // The run animation begins only after this two-second wait.
            yield return new WaitForSeconds(2);
            GetComponent<Animator>().Play("prop_longsnake_run");
        }
        public void onPlayerRelife()
        {

        }
       public  void onKill()
        {
            isKill = true;
            Destroy(gameObject);
        }
    }

}
