/*
 * Moving block that steps one tile at a time along one axis, horizontal by default or vertical
 * when ishorizontal is false. It reverses when the tile ahead is occupied. Start sets up the probe
 * offsets and masks, then runs onMove. Every 0.08 seconds onMove overlap-tests the tile ahead and
 * then steps, reverses after a 0.3 second pause, or waits. Touching the block links the player to
 * it through onLinkMovefollow. While the player controller reports that link, each step also calls
 * onLinkMovefollow_move so the player moves along.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
    public class Prop_movefollow : MonoBehaviour, IPlayerTrigger
    {
        /// <summary>
        /// Unit vector for the current direction. It changes together with direction_move, v2_add
        /// and current_org_self_offset on every reversal, so the four always agree.
        /// </summary>
        private Vector2 currrentdirection_v2;
        /// <summary>
        /// Vertical blocks use Top for up and Org for down.
        /// </summary>
        private Direction_move direction_move;
        /// <summary>
        /// Probe box: one tile deep along the axis and as wide as the collider across it. It is
        /// shrunk by 1 so tiles that only touch its edges are not hit.
        /// </summary>
        private Vector2 size_self;
        private Vector2 boundssize;
        private int layer_Collision;
        private GameCtl gameCtl;

        private int layer_Collision_player;
        private int layer_self;
        private Vector2 org_self;
        private RaycastHit2D[] lasthit_self;

        /// <summary>
        /// One-tile steps added to the position on each move.
        /// </summary>
        private static Vector2 addv2_L = new Vector2(-Options.TileSize, 0);
        private static Vector2 addv2_R = new Vector2(Options.TileSize, 0);
        private static Vector2 addv2_T = new Vector2(0, Options.TileSize);
        private static Vector2 addv2_B = new Vector2(0, -Options.TileSize);
        /// <summary>
        /// Offsets from the position to the centre of the tile just past the collider, which puts
        /// the position at the collider's bottom-left corner. For example, a one-tile block of size
        /// 64 at (0,0) probes (-32,32) going left and (96,32) going right. Only the pair for the
        /// chosen axis is set.
        /// </summary>
        private Vector3 org_self_offset_L;
        private Vector3 org_self_offset_R;
        private Vector3 org_self_offset_T;
        private Vector3 org_self_offset_B;
        private Vector3 current_org_self_offset;
        private Vector2 org_player;
        public bool ishorizontal = true;
        private RaycastHit2D lasthit_player;
        private Vector2 v2_add;
        private RaycastHit2D hit;
        private void Start()
        {
            gameCtl = GameCtl.instance;
            // The player's collision mask plus moving walls, used to check whether the player
            // could take the same step.
            layer_Collision_player = (gameCtl.playerCtl.layer_Collision | (1 << LayerMask.NameToLayer("layer_wall_move")));
            layer_self = 1 << gameObject.layer;
            // The bounds size is read once here, so later collider size changes are not picked up.
            boundssize = GetComponent<Collider2D>().bounds.size;
            if (ishorizontal)
            {
                currrentdirection_v2 = Vector2.left;
                direction_move = Direction_move.Left;
                v2_add = addv2_L;
                size_self = new Vector2(Options.TileSize-1, boundssize.y - 1);
                org_self_offset_L = new Vector3(-Options.TileSize/2, boundssize.y / 2);
                org_self_offset_R = new Vector3(Options.TileSize/2 + boundssize.x, boundssize.y / 2);
                current_org_self_offset = org_self_offset_L;
            }
            else
            {
                currrentdirection_v2 = Vector2.up;
                direction_move = Direction_move.Top;
                v2_add = addv2_T;
                size_self = new Vector2(boundssize.x - 1, Options.TileSize - 1);
                org_self_offset_T = new Vector3(boundssize.x / 2, boundssize.y + (Options.TileSize / 2));
                org_self_offset_B = new Vector3(boundssize.x / 2, -Options.TileSize / 2);
                current_org_self_offset = org_self_offset_T;
            }
            // Anything on these layers in the tile ahead, the player included, stops or turns the
            // block.
            layer_Collision = (1 << LayerMask.NameToLayer("layer_wall")) |
                (1 << LayerMask.NameToLayer("layer_damage")) |
                (1 << LayerMask.NameToLayer("player")) |
                (1 << LayerMask.NameToLayer("layer_wall_move"));
            StartCoroutine(onMove());
        }
        private bool isStart = true;
        private IEnumerator onMove() {
            // A single WaitForSeconds is reused every iteration. On a free path the block moves
            // one tile per 0.08 s, which is 12.5 tiles per second.
            WaitForSeconds speed=new WaitForSeconds(0.08f);
            while (isStart)
            {
                  // While the player is dead the block stays put but keeps polling.
                  if (!gameCtl.playerCtl.isKill)
                    {
                    org_self = transform.position + current_org_self_offset;
                    // Zero distance makes this an overlap test of the tile ahead, which returns
                    // every collider found there.
                    lasthit_self =  Physics2D.BoxCastAll(org_self, size_self, 0, currrentdirection_v2, 0, layer_Collision);
                  
                    if (lasthit_self.Length==0)
                    {
                        if (gameCtl.playerCtl.getisLinkMovefollow(transform))
                        {
                            // Compares the block's direction with the player's last move as enum
                            // values. Only when they differ by neither 0 nor 180 is the player's
                            // own next tile checked first. If that tile is blocked, the block
                            // stays where it is for this tick.
                            int ang = Mathf.Abs((int)direction_move - (int)gameCtl.playerCtl.direction_move_last);
                            if (ang != 0 && ang != 180)
                            {
                                lasthit_player = Physics2D.Raycast(gameCtl.player.transform.position, currrentdirection_v2, Options.TileSize, layer_Collision_player);
                                if (lasthit_player.collider)
                                {
                                }
                                else {
                                    transform.position += (Vector3)v2_add;
                                    gameCtl.playerCtl.onLinkMovefollow_move(transform);
                                }
                            }
                            else
                            {
                                transform.position += (Vector3)v2_add;
                                gameCtl.playerCtl.onLinkMovefollow_move(transform);
                            }
                        }
                        else
                        {
                            // Not linked: the block just steps.
                            transform.position += (Vector3)v2_add;
                        }
                    }
                    else if (lasthit_self.Length==1 && lasthit_self[0].collider.gameObject == gameCtl.player)																					//怕打中自己，要排除自己为boxcast碰撞检测
                    {
                        // The only thing ahead is the player. If the player's next tile is clear,
                        // the block steps only when linked; unlinked, it waits for the player to
                        // leave.
                        lasthit_player = Physics2D.Raycast(gameCtl.player.transform.position, currrentdirection_v2, Options.TileSize, layer_Collision_player);
                        if (lasthit_player.collider == null)
                        {
                            if (gameCtl.playerCtl.getisLinkMovefollow(transform))
                            {
                                transform.position += (Vector3)v2_add;
                                gameCtl.playerCtl.onLinkMovefollow_move(transform);
                            }
                        }
                        else
                        {
                            // The player is pinned against something, so the block reverses
                            // instead of pushing.
                            if (direction_move == Direction_move.Top)
                            {
                                currrentdirection_v2 = Vector2.down;
                                direction_move = Direction_move.Org;
                                v2_add = addv2_B;
                                current_org_self_offset = org_self_offset_B;
                            }
                            else if (direction_move == Direction_move.Org)
                            {
                                currrentdirection_v2 = Vector2.up;
                                direction_move = Direction_move.Top;
                                v2_add = addv2_T;
                                current_org_self_offset = org_self_offset_T;
                            }
                            else if (direction_move == Direction_move.Left)
                            {
                                currrentdirection_v2 = Vector2.right;
                                direction_move = Direction_move.Right;
                                v2_add = addv2_R;
                                current_org_self_offset = org_self_offset_R;
                            }
                            else if (direction_move == Direction_move.Right)
                            {
                                currrentdirection_v2 = Vector2.left;
                                direction_move = Direction_move.Left;
                                v2_add = addv2_L;
                                current_org_self_offset = org_self_offset_L;
                            }
                            yield return new WaitForSeconds(0.3f);//如果角色有思考时间，否则就是永远走不开（碰撞箱重叠）
                        }
                    }
                    else//方向不同，切换方向
                    {
                        // Walls, damage tiles, moving walls or more than one collider ahead all
                        // make the block reverse.
                        if (direction_move == Direction_move.Top)
                        {
                            currrentdirection_v2 = Vector2.down;
                            direction_move = Direction_move.Org;
                            v2_add = addv2_B;
                            current_org_self_offset = org_self_offset_B;
                        }
                        else if (direction_move == Direction_move.Org)
                        {
                            currrentdirection_v2 = Vector2.up;
                            direction_move = Direction_move.Top;
                            v2_add = addv2_T;
                            current_org_self_offset = org_self_offset_T;
                        }
                        else if (direction_move == Direction_move.Left)
                        {
                            currrentdirection_v2 = Vector2.right;
                            direction_move = Direction_move.Right;
                            v2_add = addv2_R;
                            current_org_self_offset = org_self_offset_R;
                        }
                        else if (direction_move == Direction_move.Right)
                        {
                            currrentdirection_v2 = Vector2.left;
                            direction_move = Direction_move.Left;
                            v2_add = addv2_L;
                            current_org_self_offset = org_self_offset_L;
                        }
                        yield return new WaitForSeconds(0.3f);//同上
                    }
                }
            yield return speed;
            }
        }
        private void OnDestroy()
        {
            // Clears isStart so the move loop exits at its next check.
            isStart = false;
        }
        void OnTriggerEnter2D(Collider2D other)
        {
            
        }

        /// <summary>
        /// Links the player to this block; the linked branches of onMove then carry the player
        /// along.
        /// </summary>
        public void onPlayerTrigger()
        {
            gameCtl.playerCtl.onLinkMovefollow(transform);
        }

        public void onPlayerRelife()
        {
        }
    }
}
