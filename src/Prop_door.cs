/*
 * Breakable door tile. On contact it adds 2 temporary score points, shakes the camera and spawns a
 * collision effect half a tile to the right. It then plays the dashed sound before the base class
 * destroys it.
 */
using UnityEngine;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_door : Prop_PlayerTriggerMoveBase {
        public GameObject dashedCollisionEffect;
		public override void onPlayerTrigger()
		{
            GameCtl.instance.dataCtl.Add_ScorePoint_tem(2);
            Direction_move dir = GameCtl.instance.playerCtl.direction_move_last;
            if (dir == Direction_move.Left) {
                GameCtl.instance.cameraCtl.shake_Rot_L();
            }
            else if (dir == Direction_move.Right)
            {
                GameCtl.instance.cameraCtl.shake_Rot_R();
            }
            else {
                // With no left or right last move, the door's side of the level decides. For
                // example, x at tile 10 with tileX 16 gives 10 > 8, so the camera shakes left.
                if (transform.position.x / Options.TileSize > Options.tileX / 2)
                {
                    GameCtl.instance.cameraCtl.shake_Rot_L();
                }
                else {
                    GameCtl.instance.cameraCtl.shake_Rot_R();
                }
            }

            Instantiate(dashedCollisionEffect, new Vector3(transform.position.x + (Options.TileSize/2), transform.position.y), Quaternion.identity);

            GameCtl.instance.playerTriggerSound.onPlaySound("prop_dashed");
            base.onPlayerTrigger();
		}
	}
}
