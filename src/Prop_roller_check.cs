using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// Prop_roller_check.cs
	/// roller检测盒
	/// </summary>
	public class Prop_roller_check : MonoBehaviour,IPlayerTrigger
	{
		public Prop_roller prop_roller;

		void OnTriggerEnter2D(Collider2D other){
			onPlayerTrigger();
		}

		/// <summary>
		/// Fires the linked roller once, then removes this trigger box so it cannot fire again.
		/// </summary>
		public void onPlayerTrigger(){

			// The check skips the call when the roller is unset or already destroyed.
			if(prop_roller){
				prop_roller.onAction();
			}

			Destroy(this.gameObject);
		}

		public void onPlayerRelife (){}
	}
}
