/*
 * Freeze pickup. On contact it flashes the Freeze screen effect in the original main color, plays
 * its sound, sets isfreeze on the game controller and removes itself.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_freeze : MonoBehaviour, IPlayerTrigger
	{
        void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }

        public void onPlayerTrigger()
        {
            GameCtl.instance.onScreenLightEffect("Freeze",GameCtl.instance.maincolor_org);
            GameCtl.instance.playerTriggerSound.onPlaySound("prop_freeze");
            GameCtl.instance.isfreeze = true;
            Destroy(gameObject);
        }
        public void onPlayerRelife()
        {

        }
	}
}
