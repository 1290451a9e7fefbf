/*
 * Creates clones of a list of objects under one parent, one per frame, and hands them to a
 * callback in input order. Awake stores Instance, which InstanceAsync needs before its first call.
 */
using UnityEngine;
using System.Collections;

namespace TORVARIO
{
	public class InstantateAsyncManager : MonoBehaviour {


		public static InstantateAsyncManager Instance;

		public InstantateAsyncManager () {}
		void Awake(){Instance = this;}


		public static void InstanceAsync(GameObject[] objects,Transform self, bool isActive, System.Action<GameObject[]> callbackComplete){

			Instance.StartCoroutine (Instance.InstanceObjects(objects,self,isActive, callbackComplete));

		}

		public IEnumerator InstanceObjects(GameObject[] objects,Transform self, bool isActive, System.Action<GameObject[]> callbackComplete){


			// The parent stays hidden while clones arrive; it is reactivated only when isActive is
			// true.
			self.gameObject.SetActive(false);


			GameObject[] items = new GameObject[objects.Length];

			for (int i =0; i<objects.Length; i++){
				GameObject obj=objects[i];

				GameObject item = Instantiate (obj);
				item.transform.parent = self;

				items [i] = item;



				yield return null;

			}


			if(isActive){
				self.gameObject.SetActive (true);
			}

			if (callbackComplete != null) {

				callbackComplete(items);
			}
		}
	
	
	}
	
}
