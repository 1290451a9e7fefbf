/*
 * Exit marker that runs the base trigger handling, then fires LEVEL_PASS.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_levelpass : Prop_PlayerTriggerMoveBase {
		public override void onPlayerTrigger()
		{
			base.onPlayerTrigger();
			EventManager.TriggerEvent(LevelEvent.LEVEL_PASS);
		}
	}
}
