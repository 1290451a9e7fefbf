/*
 * Effect that keeps looping while a weapon-layer collider overlaps its position, checked once per
 * frame by a coroutine, then stops looping and destroys itself one second later.
 */
using System.Collections;
using UnityEngine;

namespace TORVARIO
{
	public class Prop_longsnake_effect : MonoBehaviour 
	{


		private int layer_weapon;
	  
        bool isLongsnke=true;
        void Start () 
		{

            layer_weapon = (1 << LayerMask.NameToLayer("layer_weapon"));

			StartCoroutine (onCheck ());
		}

		IEnumerator onCheck()
		{
            while (isLongsnke)
			{
                // Zero length, so only colliders covering this point are found.
                RaycastHit2D ray = Physics2D.Raycast(transform.position, Vector3.left, 0, layer_weapon);

                if (ray.collider)
                {
                    yield return null;
                }
                else
                {
                    isLongsnke = false;
                    // Only looping is turned off, so particles already emitted can finish; the
                    // first child must have a ParticleSystem.
                    transform.GetChild(0).GetComponent<ParticleSystem>().loop = false;
                }
            }
            Destroy(gameObject,1);

		}
	}
}
