/*
 * A hazard that, every frame, checks whether its position lies inside a wall layer and compares
 * that with the previous frame. When contact starts it spawns an effect and gives the camera a
 * small roll shake. When contact ends it spawns a closing effect if a wall still lies ahead,
 * otherwise it moves mask_End to the last contact point. Any trigger entry kills the player.
 */
using UnityEngine;
namespace TORVARIO
{
    public class Prop_longsnake : MonoBehaviour,IPlayerTrigger
    {

        private int layer_wall;
       
        public GameObject effect;
        /// <summary>
        /// Start消失的位置  End起点位置
        /// </summary>
        public GameObject mask_Begin, mask_End;
        private Vector2 dicrt;
        private RaycastHit2D lasthit;
        public bool isLeft = true;
        private bool isOdd = true;
        private void Start()
        {
            // Bit mask for the wall layer, used to filter every raycast below.
            layer_wall = (1 << LayerMask.NameToLayer("layer_wall"));

            if (isLeft == true)
            {
                dicrt = Vector2.right;
            }
            else
            {
                dicrt = Vector2.left;
            }

            // A zero-length ray only reports colliders overlapping its origin, so this records
            // whether the object starts inside a wall.
            lasthit = Physics2D.Raycast(transform.position, dicrt, 0f, layer_wall);
        }
        private void Update()
        {
            var ray = Physics2D.Raycast(transform.position, dicrt, 0f, layer_wall);

            // 无命中记录 有命中
            if (!ray.collider && lasthit.collider != null)
            {

                //再次射线寻找障碍物
                RaycastHit2D r = Physics2D.Raycast(transform.position, dicrt, float.PositiveInfinity, layer_wall);
                // No wall anywhere ahead: mask_End is placed half a tile below the last contact
                // point when isLeft, or half a tile above it otherwise.
                if (r.collider == null)
                {
                    if (isLeft == true)
                    {
                       mask_End.transform.position = lasthit.point + new Vector2(0, -Options.TileSize / 2);
                    }
                    else
                    {
                        mask_End.transform.position = lasthit.point + new Vector2(0, Options.TileSize / 2);
                    }
                }
                else
                {
                    // 最后一个特效
                    GameObject x = (GameObject)GameObject.Instantiate(effect, lasthit.point, Quaternion.identity);
                    // The effect is flipped 180 degrees about y for one direction so it faces the
                    // way the body moves.
                    if (!isLeft)
                    {
                        x.transform.rotation *= Quaternion.Euler(0, 180, 0);
                    }
                }
            }
            else if (ray.collider && lasthit.collider == null)
            {
                //每次命中创建新特效
                GameObject x = (GameObject)GameObject.Instantiate(effect, ray.point, Quaternion.identity);
                if (isLeft == true)
                {
                    x.transform.rotation *= Quaternion.Euler(0, 180, 0);
                }

                GameCtl.instance.cameraCtl.DoShake_Rot_L(0.03f, 0.001f);       //振动幅度不能太大 否则会截出新的实例
            }
            // Kept so the next frame can tell entering from leaving a wall.
            lasthit = ray;
        }
        /// <summary>
        /// Any collider entering the trigger counts, not only the player.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }
        public void onPlayerTrigger()
        {
            // The player is killed and respawns at the previous position.
            GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
        }
        public void onPlayerRelife()
        {

        }
    }
}
