/*
 * Door variant that fires LEVEL_PASS_gochild after all door effects and the base destroy.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
    public class Prop_levelpass_gochild : Prop_door
    {
        public override void onPlayerTrigger()
        {
            base.onPlayerTrigger();
            EventManager.TriggerEvent(LevelEvent.LEVEL_PASS_gochild);
        }
    }
}
