/*
 * Child-level end marker: after the base trigger handling, it fires LEVEL_END_CHILD.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_levelend_child : Prop_PlayerTriggerMoveBase {
		public override void onPlayerTrigger()
		{
			base.onPlayerTrigger();
			EventManager.TriggerEvent(LevelEvent.LEVEL_END_CHILD);
		}
	}
}
