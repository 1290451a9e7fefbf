/*
 * Deactivates the GameObject this component sits on whenever onHide is called.
 */
using UnityEngine;

namespace TORVARIO
{
	public class GameObjectHide: MonoBehaviour 
	{
		public GameObjectHide(){}


		public void onHide(){
			gameObject.SetActive (false);
		}


	}
	
}
