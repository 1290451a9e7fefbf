/*
 * Base for one-shot trigger props: any contact destroys the prop and calls the player controller's
 * onMove_direction_move_last.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_PlayerTriggerMoveBase : MonoBehaviour,IPlayerTrigger
	{
		/**
		 * 触发器触发事件
		 */
		void OnTriggerEnter2D(Collider2D other)
		{
			onPlayerTrigger();
		}
		public virtual void onPlayerTrigger()
		{
			Destroy(gameObject);
			GameCtl.instance.playerCtl.onMove_direction_move_last();
		}
        public void onPlayerRelife()
        {
            
        }
		
	}
}
