/*
 * On player contact, adds this wall's transform to the player's traces and then ends the player's
 * move with its effect; revival does nothing.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Layer_wall : MonoBehaviour,IPlayerTrigger
    {
        public void onPlayerTrigger()
        {
            GameCtl.instance.playerCtl.traces_Add(transform);
            GameCtl.instance.playerCtl.onMoveCompleteWithEffect();
        }

        public void onPlayerRelife()
        {
          
        }
    }

}
