/*
 * Drives a player that slides across a tile grid in Unity. A swipe picks one of four directions, a
 * raycast finds the nearest wall, door, hazard or moving wall that way, and Update slides the
 * player toward a point half a tile short of it while notifying any IPlayerTrigger objects it
 * reaches. EasyTouch handlers and EventManager level events feed this move path, and flags such as
 * isKill, _isportaling, _isSpring and isLevelNextMoveing decide which swipes are accepted.
 * Platforms, portals and springs re-anchor or redirect the player, and each such contact is logged
 * in traces so a killed player can walk back to a recorded spot. Death either ends an active
 * shield and revives at once, or hides the player until onRelife runs; onCheckRelifeing then waits
 * for the revive move to end before play resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

namespace TORVARIO
{
    public class PlayerCtl : MonoBehaviour
    {
        /// <summary>
        /// Speed in world units per second used by Update's MoveTowards; the live value is
        /// _currentMovespeed, reset to this on INITCOMPLETE and scaled by onChangeCurrentMovespeed.
        /// </summary>
        public int movespeed = 2048;
		/// <summary>
		/// Minimum length of a swipe's deltaPosition for On_Swiping to accept it; shorter swipes
		/// are ignored and do not consume the gesture.
		/// </summary>
		public int Touch_minMove=10;

        /// <summary>
        /// Shield visual; whether it is active serves as the shield state, read by onKill and by
        /// the loop in shieldChangeColor.
        /// </summary>
        public GameObject shieldOb;
        public GameObject player_shieldEndEffect;
        public GameObject player_die;
        public Collider2D magnetCollider;
        public Transform RotateCenter;
        
        public int movespeed_passlevel;
        int _currentMovespeed;


        [HideInInspector]
        public bool isLevelNextMoveing = false;
        public GameObject collisionWall;

        /// <summary>
        /// Position and rotation used to spawn the wall-hit effect when a move ends against a wall.
        /// </summary>
        public Transform top;
        public Transform bottom;


        SpriteRenderer _renderer;

        bool _isMoving;

        bool _isShield;


        /// <summary>
        /// Direction from the latest swipe, set in onMove(Vector2) before the direction overload
        /// runs.
        /// </summary>
        Direction_move direction_move;
        /// <summary>
        /// Current facing and travel direction; onRotate keeps it in step with the transform's
        /// rotation, Update re-aims along it each frame, and traces record it.
        /// </summary>
        [HideInInspector]
        public Direction_move direction_move_last;


        Rigidbody2D m_Rigidbody2D;

        /// <summary>
        /// Mask for the target raycast: walls, hazards, moving walls and doors;
        /// layer_Collision_moveComplete adds weapons for the trigger probe and the revive sweep.
        /// </summary>
        [HideInInspector]
        public int layer_Collision;
        int layer_Collision_moveComplete;
        int layer_wall, layer_damage, layer_door, layer_weapon, layer_wall_move;


        CameraCtl cameraCtl;
        GameCtl gameCtl;
        protected Animator _animator;

        /// <summary>
        /// Each entry holds "pos" (the player position in the local space of "transform_tgt"),
        /// "direction" and "transform_tgt", so a spot on a moving object can be resolved again
        /// later.
        /// </summary>
        public List<Hashtable> traces;

        public string iditem;

        AudioSource audioCharacter;


        [HideInInspector]
        public bool isLevelChild = false;
        public bool _isAutoMove_v = false;

        [HideInInspector]
        public bool isGamebegin = false;

        public bool isMoving
        {
            get
            {
                return _isMoving;
            }
            set
            {
                _isMoving = value;
            }
        }


        /// <summary>
        /// Move target, stored in the local space of lasthit's collider when there is one; see
        /// moveTgtV2.
        /// </summary>
        Vector2 _moveTgtV2;

        bool _isSpring;
        bool isMovefollow;

        /// <summary>
        /// Platform the player rides; LinkMovefollow_localpos is the player's offset in that
        /// platform's local space.
        /// </summary>
        Transform LinkMovefollow;
        Vector2 LinkMovefollow_localpos;

        bool _isportaling;

        bool tem_isRaycast;

        /// <summary>
        /// Hit from the latest target raycast; it sets the space _moveTgtV2 is stored in and
        /// decides whether a stop plays the wall effect.
        /// </summary>
        RaycastHit2D lasthit;

        [HideInInspector]
        public bool isKill;



        /// <summary>
        /// Cleared when a swipe starts a move and set again by On_SwipeEnd, so one swipe gesture
        /// yields at most one move.
        /// </summary>
        bool isSwipeEnd = true;

        /// <summary>
        /// Cleared in OnDestroy; after that, Update does nothing and the shield-end callback
        /// returns early.
        /// </summary>
        bool isStart = true;

        // Use this for initialization
        void Start()
        {

            //载入自定义音频
            var ad = GameObject.Find("Sounds/Character/" + iditem);
            // The character sound is optional; onLevelBegin plays it only when this lookup found
            // an object.
            if (ad)
            {
                audioCharacter = ad.GetComponent<AudioSource>();
            }



            _renderer = GetComponent<SpriteRenderer>();

            direction_move_last = Direction_move.NONE;

            isGamebegin = false;
            isLevelNextMoveing = false;


            _animator = GetComponent<Animator>();

            traces = new List<Hashtable>();

            shieldOb.SetActive(false);

            m_Rigidbody2D = GetComponent<Rigidbody2D>();

            layer_wall = LayerMask.NameToLayer("layer_wall");
            layer_damage = LayerMask.NameToLayer("layer_damage");
            layer_door = LayerMask.NameToLayer("layer_door");
            layer_weapon = LayerMask.NameToLayer("layer_weapon");
            layer_wall_move = LayerMask.NameToLayer("layer_wall_move");

            // Layer indices are shifted into bit masks for Physics2D queries, e.g. layer 8 becomes
            // 256.
            layer_Collision = 1 << layer_wall | 1 << layer_damage | 1 << layer_wall_move | 1 << layer_door;
            layer_Collision_moveComplete = 1 << layer_damage | 1 << layer_door | 1 << layer_wall | 1 << layer_wall_move | 1 << layer_weapon;

            cameraCtl = Camera.main.GetComponent<CameraCtl>();

            gameCtl = GameCtl.instance;

            // Both begin events share one handler, which branches on isLevelChild.
            EventManager.StartListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
            EventManager.StartListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin);

            EventManager.StartListening_1(LevelEvent.INITCOMPLETE, new UnityAction<object>(onInitComplete));


            EventManager.StartListening(LevelEvent.LEVEL_PASS, onLevelpass);
            EventManager.StartListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
            EventManager.StartListening(LevelEvent.LEVEL_END_CHILD, onLevelend_child);

        }

        void OnDestroy()
        { 
            // EasyTouch events are static and would keep calling into this destroyed component
            // unless removed, the tutorial's handlers included.
            EasyTouch_stop();
            EasyTouch_Tutorial_stop();
            EventManager.StopListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
            EventManager.StopListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin);
            EventManager.StopListening_1(LevelEvent.INITCOMPLETE, new UnityAction<object>(onInitComplete));
            EventManager.StopListening(LevelEvent.LEVEL_PASS, onLevelpass);
            EventManager.StopListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
            EventManager.StopListening(LevelEvent.LEVEL_END_CHILD, onLevelend_child);

            isStart = false;
        }

        /// <summary>
        /// Clears the move, portal and spring flags; setting isAutoMove_v to false plays nothing,
        /// unlike setting it to true.
        /// </summary>
        public void reset()
        {
            isAutoMove_v = false;
            isMoving = false;
            _isportaling = false;
            isSpring = false;
        }

        /// <summary>
        /// Restarts the Idle animation and subscribes one of the two handler sets;
        /// callbackTutorialComplete later swaps the tutorial set for the normal one.
        /// </summary>
        public void onWarBegin()
        {
			_animator.Play("Idle", 0, 0);
           
            if (gameCtl.isTutorial)
            {
                EasyTouch_Tutorial_start();
            }
            else
            {
                EasyTouch_start();
            }
        }
        private void EasyTouch_start()
        {

            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
            EasyTouch.On_DoubleTap += On_DoubleTap;

        }
        private void EasyTouch_stop()
        {
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_DoubleTap -= On_DoubleTap;
        }
        /// <summary>
        /// On_SwipeEnd belongs to both handler sets, so swapping sets removes it and adds it back.
        /// </summary>
        void EasyTouch_Tutorial_start()
        {

            EasyTouch.On_Swipe += On_Swipe_Tutorial;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
            EasyTouch.On_DoubleTap += On_DoubleTap_Tutorial;

        }
        void EasyTouch_Tutorial_stop()
        {
            EasyTouch.On_Swipe -= On_Swipe_Tutorial;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_DoubleTap -= On_DoubleTap_Tutorial;
        }
        /// <summary>
        /// In a child level, the vertical run starts once any current move ends; otherwise clearing
        /// the level-transition flag lets swipes through again.
        /// </summary>
        void onLevelBegin()
        {
            if (isLevelChild)
            {
                StartCoroutine(onMove_auto_v());

            }
            else
            {
                isLevelNextMoveing = false;
                
            }

            if(audioCharacter)
            {
                audioCharacter.Play();
            }
        }

        /// <summary>
        /// Sets the live speed as a truncated fraction of movespeed: 2048 at rate 0.33 is 675.84,
        /// stored as 675.
        /// </summary>
        public void onChangeCurrentMovespeed(float rate)
        {
            _currentMovespeed = (int)(movespeed * rate);

        }

        /// <summary>
        /// Restores full speed and empties traces for the new level; outside play, the player is
        /// placed at the init object's position shifted half a tile in x and y.
        /// </summary>
        void onInitComplete(object Direction_NextLevel)
        {
            _currentMovespeed = movespeed;

            if (!gameCtl.isBeginPlay)
            {
                //非战斗模式
                var gob_init = gameCtl.getPlayerInitPos();
                transform.position = gob_init.transform.position + new Vector3(Options.TileSize_half, Options.TileSize_half, 0);
            }

            traces.Clear();

        }

        /// <summary>
        /// isLevelNextMoveing blocks swipes and kills, and stops onMove from switching to the Move
        /// animation, while fly plays.
        /// </summary>
        void onLevelpass()
        {
            isLevelNextMoveing = true;
            _animator.Play("fly", 0, 0);
            gameCtl.StartCoroutine(gameCtl.onStart_Particle_levepass());
        }

        public void onLevelLoadComplete()
        {
        }

        //玩家加速
        IEnumerator onChangeMovespeed()
        {

            // v carries SmoothDamp's velocity between frames, easing toward movespeed over about
            // 0.2 s; each frame's result is truncated to int.
            float v = 0;
            

            while (_currentMovespeed < movespeed)
            {
                _currentMovespeed = (int)Mathf.SmoothDamp(_currentMovespeed, movespeed, ref v, 0.2f);
                Debug.Log(_currentMovespeed);
                yield return null;
            }
        }

        /// <summary>
        /// Setting true restarts the autoMove_v animation and sound; while true, Update lifts the
        /// player 1500 units per second and onMove accepts only Left and Right.
        /// </summary>
        [HideInInspector]
        public bool isAutoMove_v
        {
            get
            {
                return _isAutoMove_v;
            }
            set
            {
                _isAutoMove_v = value;

                if (value)
                {
                    _animator.Play("autoMove_v", 0, 0);

                    gameCtl.playerTriggerSound.onPlaySound_player("player_move_v");
                }
            }
        }

        /// <summary>
        /// Marks the coming level as a child, so the next LEVEL_BEGIN starts the vertical run
        /// instead of normal play.
        /// </summary>
        void onLevelPass_gochild()
        {
            isLevelChild = true;
            isLevelNextMoveing = true;
            _animator.Play("fly", 0, 0);
        }

        /// <summary>
        /// Waits for any move in progress to end and faces the sprite along the last horizontal
        /// direction. Child type 0 then starts the vertical run, and any other type is handled as a
        /// finished move; in both cases level-transition blocking ends.
        /// </summary>
        IEnumerator onMove_auto_v()
        {

            //等待移动结束
            while (isMoving)
            {
                yield return null;
            }

            if (direction_move_last == Direction_move.Left)
            {
                _renderer.flipX = true;
            }
            else if (direction_move_last == Direction_move.Right)
            {
                _renderer.flipX = false;
            }

            if (gameCtl.getCurrentLevlechild_type() == 0)
            {
                isAutoMove_v = true;
                gameCtl.StartCoroutine(gameCtl.onStart_Particle_levepass_child_AutoMove_v());
            }
            else
            {
                onMoveCompleteWithEffect();
            }
            isLevelNextMoveing = false;
        }

        /// <summary>
        /// Leaves the child level by stopping the vertical run and firing an upward move aimed from
        /// the current position.
        /// </summary>
        void onLevelend_child()
        {

            isLevelChild = false;

            isAutoMove_v = false;

            onMove(Direction_move.Top);
        }

        /// <summary>
        /// Keeps the target attached to what the ray hit: the setter stores it in the hit
        /// collider's local space and the getter maps it back, so a target on a moving wall moves
        /// with it. In onMove the out argument assigns lasthit before this setter runs, so the
        /// setter uses the new hit.
        /// </summary>
        Vector2 moveTgtV2
        {

            //获取相对于world 的目标
            get
            {
                if (lasthit.collider != null)
                {
                    return (Vector2)lasthit.collider.transform.TransformPoint(_moveTgtV2);
                }
                return _moveTgtV2;
            }
            //相对于挡板的坐标
            set
            {
                if (lasthit.collider != null)
                {
                    _moveTgtV2 = lasthit.collider.transform.InverseTransformPoint(value);
                }
                else
                {
                    _moveTgtV2 = value;
                }

            }
        }
        /// <summary>
        /// Only directions the tutorial currently allows can start a move, and the tutorial is told
        /// about each accepted move.
        /// </summary>
        private void On_Swipe_Tutorial(Gesture gesture)
        {
            if (gameCtl.getLimitDirection_move_Tutorial(getDirection_move(gesture.deltaPosition)))
            {
                if (On_Swiping(gesture))
                {
                    gameCtl.onPlayerMoving_Tutorial(callbackTutorialComplete);
                }
            }

        }

        /// <summary>
        /// The first accepted swipe outside play switches the game into play, which turns on
        /// per-frame re-aiming and the trigger probe in Update.
        /// </summary>
        private void On_Swipe(Gesture gesture)
        {
            if (On_Swiping(gesture))
            {
                if (!gameCtl.isBeginPlay)
                {
                    gameCtl.isBeginPlay = true;
                }
            }

        }

        /// <summary>
        /// Rejects a swipe while a previous gesture is still held, a move is running, the swipe is
        /// too short, or the player is dead, in a portal, on a spring or between levels. The first
        /// accepted swipe also starts the war and sets direction_move_last to Org, so onRotate
        /// measures its first turn from Org.
        /// </summary>
        bool On_Swiping(Gesture gesture)
        {
            if (!isSwipeEnd || isMoving || gesture.deltaPosition.magnitude < Touch_minMove || isKill || _isportaling || _isSpring || isLevelNextMoveing)
            {
                return false;
            }

            if (!isGamebegin)
            {
                gameCtl.onWarBegin();
                direction_move_last = Direction_move.Org;
                isGamebegin = true;
            }

            isSwipeEnd = false;

            onMove(gesture.deltaPosition);
			return true;
        }

        /// <summary>
        /// When the tutorial permits a double tap, the shield goes on through onShield_use and the
        /// tutorial step is reported.
        /// </summary>
        void On_DoubleTap_Tutorial(Gesture gesture)
        {
            if (isKill) return;
            if (!gameCtl.getLimitDoubleTap_Tutorial())
            {
                onShield_use();
                gameCtl.DoubleTapComplete_Tutorial(callbackTutorialComplete);
            }
        }

        private void On_DoubleTap(Gesture gesture)
        {

            if (isKill) return;
            Debug.Log("双击");
            onShield_Start();
        }

        /// <summary>
        /// Ends the tutorial by replacing its handlers with the normal ones and broadcasting
        /// TutorialComplete.
        /// </summary>
        void callbackTutorialComplete()
        {
            EasyTouch_Tutorial_stop();
            EasyTouch_start();
            EventManager.TriggerEvent(LevelEvent.TutorialComplete);
        }



        /// <summary>
        /// Takes the dominant axis. Ties go vertical, and a vertical delta of zero or less maps to
        /// Org, which getMoveTgt treats as down. E.g. (−30, 10) gives Left, (5, 5) gives Top and
        /// (4, −9) gives Org.
        /// </summary>
        Direction_move getDirection_move(Vector2 deltaPosition)
        {
            //水平
            if (Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y))
            {
                if (deltaPosition.x < 0)
                {
                    return Direction_move.Left;
                }
                else
                {
                    return Direction_move.Right;
                }
            }
            else
            {
                if (deltaPosition.y > 0)
                {
                    return Direction_move.Top;
                }
                else
                {
                    return Direction_move.Org;
                }
            }
        }


        /// <summary>
        /// While riding a platform, a swipe in the current direction is ignored; a swipe in another
        /// direction unlinks first, so the new move is aimed from the free position.
        /// </summary>
        void onMove(Vector2 deltaPosition)
        {
            direction_move = getDirection_move(deltaPosition);

            if (isMovefollow)
            {
                //在相同方向时，跳过判断
                if (direction_move == direction_move_last)
                {
                    return;
                }

                //在不同方向时，解除绑定，进行判断
                onUnlinkMovefollowing();
            }

            onMove(direction_move);
        }

        /// <summary>
        /// NONE does nothing. Otherwise this raycasts for the target, switches to Move unless
        /// auto-running or between levels, rotates, and sets isMoving so Update starts sliding.
        /// </summary>
        void onMove(Direction_move direction_move)
        {
            if (direction_move == Direction_move.NONE)
            {
                return;
            }


            if (isAutoMove_v)
            {
                if (direction_move == Direction_move.Top||direction_move==Direction_move.Org)
                {
                    return;
                }
            }

            moveTgtV2 = getMoveTgt(direction_move, transform.position, layer_Collision, out lasthit);

            if (!isAutoMove_v && !isLevelNextMoveing)
            {
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Move"))
                {
                    _animator.Play("Move", 0, 0);
                }
            }
            onRotate(direction_move);

            isMoving = true;
        }

        /// <summary>
        /// Walks back to a recorded spot facing opposite to the direction before death, then turns
        /// to the recorded direction and completes the move. Outside the tutorial, onKill has
        /// cleared isBeginPlay, so Update does not re-aim this target. MoveTowards lands exactly on
        /// the target, which lets the equality test end the loop.
        /// </summary>
        IEnumerator onMove_relife(Direction_move direct,Vector3 pos)
        {

            moveTgtV2 = (Vector2)pos;
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Move"))
            {
                _animator.Play("Move", 0, 0);
            }
            //死亡前移动方向的反方向
            onRotate(Options.InvertDirection_move[direction_move_last]);

            isMoving = true;

            while ((Vector2)transform.position != moveTgtV2)
            {
                yield return null;

            }
            onRotate(direct);

            onMoveCompleteWithEffect();

        }



        /// <summary>
        /// Re-aims along the current facing, as after a portal.
        /// </summary>
        public void onMove_direction_move_last()
        {
            onMove(direction_move_last);
        }




        /// <summary>
        /// 原地旋转
        /// </summary>
        void onRotate(Direction_move direction)
        {
            //根据方向设置角色旋转角度

            transform.RotateAround(transform.position, Vector3.back, (int)direction_move_last - (int)direction);


            //左右翻转**********************
            if ((int)direction - (int)direction_move_last > 0)
            {
                // The transform has just turned by the difference of the two enum values, as
                // degrees about the view axis; a rise in value flips the sprite, a fall unflips
                // it, and an equal value leaves it unchanged.
                _renderer.flipX = true;
            }
            else if ((int)direction - (int)direction_move_last < 0)
            {
                _renderer.flipX = false;
            }

            // The next turn is relative to this stored direction, so it has to match the current
            // rotation.
            direction_move_last = direction;


        }


        /// <summary>
        /// 解除碰弹
        /// </summary>

        public bool isSpring
        {
            // Write-only flag; while it is set, swipes are rejected.
            set
            {
                if (_isSpring == value)
                {
                    return;
                }
                _isSpring = value;
            }
        }

        /// <summary>
        /// Redirects off a diagonal spring. If the last direction matches the spring's side letter,
        /// the player goes down for LT and RT or up for LB and RB; otherwise it goes across to the
        /// other side. E.g. LB while moving Left gives Top, and LB while moving down gives Right.
        /// </summary>
        public void onSpring(Direction_Spring direction_Spring)
        {

            switch (direction_Spring)
            {
                case Direction_Spring.LT:
                    if (direction_move_last == Direction_move.Left)
                    {
                        onMove(Direction_move.Org);
                    }
                    else
                    {
                        onMove(Direction_move.Right);
                    }
                    break;
                case Direction_Spring.RT:
                    if (direction_move_last == Direction_move.Right)
                    {
                        onMove(Direction_move.Org);
                    }
                    else
                    {
                        onMove(Direction_move.Left);
                    }
                    break;
                case Direction_Spring.LB:
                    if (direction_move_last == Direction_move.Left)
                    {
                        onMove(Direction_move.Top);
                    }
                    else
                    {
                        onMove(Direction_move.Right);
                    }
                    break;
                case Direction_Spring.RB:
                    if (direction_move_last == Direction_move.Right)
                    {
                        onMove(Direction_move.Top);
                    }
                    else
                    {
                        onMove(Direction_move.Left);
                    }
                    break;
            }

            isSpring = false;
        }

        public void onMagnet_en()
        {
            magnetCollider.enabled = true;

        }

        public void onMagnet_dis()
        {
            magnetCollider.enabled = false;
        }


        /// <summary>
        /// Ends the current move on landing. Unless already linked to this platform, the player
        /// then snaps onto the move target, records its offset in the platform's space and logs a
        /// trace; onLinkMovefollow_move then has to be called as the platform moves.
        /// </summary>
        public void onLinkMovefollow(Transform movefollow)
        {


            onMoveCompleteWithEffect();

            if (movefollow == LinkMovefollow) return;



            Debug.Log("onLinkMovefollow");
            LinkMovefollow = movefollow;

            isMovefollow = true;

            //重新设置角色位置
            transform.position = moveTgtV2;

            LinkMovefollow_localpos = movefollow.InverseTransformPoint(transform.position);

            traces_Add(movefollow);

        }
        /// <summary>
        /// Reapplies the stored local offset so the player rides the platform, and logs a trace for
        /// each step.
        /// </summary>
        public void onLinkMovefollow_move(Transform movefollow)
        {

            transform.position = movefollow.TransformPoint(LinkMovefollow_localpos);
            traces_Add(movefollow);
        }

        public bool getisLinkMovefollow(Transform movefollow)
        {
            return LinkMovefollow == movefollow;
        }

        void onUnlinkMovefollowing()
        {
            LinkMovefollow = null;
            isMovefollow = false;

        }

        /// <summary>
        /// Faces tgt by casting rays up, down, left and right in that order; the first ray whose
        /// nearest hit on the layer mask is tgt wins, and if none is, the facing is unchanged.
        /// </summary>
        public void onTowardsTgt(GameObject tgt, int layer)
        {
            var center = transform.position;
            var raycast = Physics2D.Raycast(center, Vector3.up, Mathf.Infinity, layer);
            if (raycast.collider && raycast.collider.gameObject == tgt)
            {
                onRotate(Direction_move.Top);
                return;
            }

            raycast = Physics2D.Raycast(center, Vector3.down, Mathf.Infinity, layer);
            if (raycast.collider && raycast.collider.gameObject == tgt)
            {
                onRotate(Direction_move.Org);
                return;
            }

            raycast = Physics2D.Raycast(center, Vector3.left, Mathf.Infinity, layer);
            if (raycast.collider && raycast.collider.gameObject == tgt)
            {
                onRotate(Direction_move.Left);
                return;
            }

            raycast = Physics2D.Raycast(center, Vector3.right, Mathf.Infinity, layer);
            if (raycast.collider && raycast.collider.gameObject == tgt)
            {
                onRotate(Direction_move.Right);
                return;
            }


        }

        /// <summary>
        /// Unit vector for the current facing, taken from the Options table; the trigger probe
        /// casts along it.
        /// </summary>
        public Vector2 getVectorDirection()
        {
            return Options.VectorDirectionFromDirection_move[direction_move_last];
        }

        /// <summary>
        /// Ignored outside play. The player is moved to the target shifted half a tile in x and y,
        /// a trace is logged, and after 0.2 s the move continues in the same direction;
        /// _isportaling rejects swipes in the meantime.
        /// </summary>
        public void onportal(Transform tgt)
        {
            if (!gameCtl.isBeginPlay) return;
            _isportaling = true;
            transform.position = tgt.position + new Vector3(Options.TileSize_half, Options.TileSize_half);
            Debug.Log(tgt.position);
            traces_Add(tgt);
            StartCoroutine(onportaling());
        }

        IEnumerator onportaling()
        {
            yield return new WaitForSeconds(0.2f);
            onMove_direction_move_last();
            _isportaling = false;
        }


        /// <summary>
        /// While moving in play or the tutorial, the target is re-aimed each frame to track moving
        /// walls, then the player steps at most _currentMovespeed × deltaTime, e.g. 2048 × 0.016 ≈
        /// 32.8 units. The vertical run adds 1500 × deltaTime in y, independent of movespeed.
        /// </summary>
        void Update()
        {
            if (isStart)
            {
                if (isMoving)
                {
                    cameraCtl.onMove(transform);
                    if (gameCtl.isBeginPlay || gameCtl.isTutorial)
                    {
                        //游戏过程中更新目标
                        moveTgtV2 = getMoveTgt(direction_move_last, transform.position, layer_Collision, out lasthit);
                    }

                    transform.position = Vector2.MoveTowards(transform.position, moveTgtV2, _currentMovespeed * Time.deltaTime);

                    if (gameCtl.isBeginPlay || gameCtl.isTutorial)
                    {
                        onMoveRaycast();
                    }
                }
                if (isAutoMove_v)
                {
                    cameraCtl.onMove(transform);
                    transform.position += new Vector3(0, 1500 * Time.deltaTime, 0);
                }
            }

        }

        /// <summary>
        /// Probes half a tile plus 2 units ahead along the facing and calls onPlayerTrigger on
        /// every hit, so contact happens before the player's center reaches a surface. Each
        /// collider on these layers is expected to carry an IPlayerTrigger. Returns whether
        /// anything was hit.
        /// </summary>
        bool onMoveRaycast()
        {
            tem_isRaycast = false;

            var raycastAll = Physics2D.RaycastAll(transform.position, getVectorDirection(), Options.TileSize_half + 2, layer_Collision_moveComplete);
            foreach (var item in raycastAll)
            {
                if (item.collider != null)
                {
                    item.collider.GetComponent<IPlayerTrigger>().onPlayerTrigger();
                    tem_isRaycast = true;
                }
            }
            if (tem_isRaycast)
            {
                return true;
            }
            return false;
        }

        private void On_SwipeEnd(Gesture gesture)
        {
            isSwipeEnd = true;
        }





        /// <summary>
        /// Stopping and the wall effect are split so onKill can stop the player without the effect.
        /// </summary>
        public void onMoveCompleteWithEffect()
        {
            onMoveComplete();
            onMoveCompleteEffect();
        }
        /// <summary>
        /// The stop animation and sound are skipped while auto-running, but PLAYER_MOVECOMPLETE
        /// fires every time.
        /// </summary>
        private void onMoveComplete()
        {
            isMoving = false;
            if (!isAutoMove_v)
            {
                _animator.Play("moveend", 0, 0);
            }
            if (!isAutoMove_v)
            {
                gameCtl.playerTriggerSound.onPlaySound_player("player_movestop");
            }

            EventManager.TriggerEvent(LevelEvent.PLAYER_MOVECOMPLETE);
        }

        /// <summary>
        /// Only a wall hit spawns the impact effect, and only left or right moves shake the camera.
        /// </summary>
        private void onMoveCompleteEffect()
        {


            if (lasthit.collider && lasthit.transform.gameObject.layer == layer_wall)
            {
                Instantiate(collisionWall, top.transform.position, top.transform.rotation);
                if (direction_move_last == Direction_move.Left)
                {
                    cameraCtl.shake_L();
                }
                else if (direction_move_last == Direction_move.Right)
                {
                    cameraCtl.shake_R();
                }
            }
        }

        //获取不同方向的目标坐标
        public static Vector2 getMoveTgt(Direction_move type, Vector2 centerpos, int layer_Collision, out RaycastHit2D lasthit)
        {
            // Casts an unbounded ray and stops half a tile short of the hit, so the player's
            // center rests beside the surface: moving Top with a hit at y = 500 gives y = 500 −
            // TileSize_half at the hit's x. With no hit, the target is an extreme point on that
            // axis with the other coordinate 0. Any other value, NONE included, returns centerpos
            // with an empty hit.
            switch (type)
            {
                case Direction_move.Top:
                    lasthit = Physics2D.Raycast(centerpos, Vector2.up, Mathf.Infinity, layer_Collision);
                    if (lasthit.collider != null)
                    {
                        return new Vector2(lasthit.point.x, lasthit.point.y - Options.TileSize_half);
                    }
                    return new Vector2(0, int.MaxValue);
                case Direction_move.Org:
                    lasthit = Physics2D.Raycast(centerpos, Vector2.down, Mathf.Infinity, layer_Collision);
                    if (lasthit.collider != null)
                    {
                        return new Vector2(lasthit.point.x, lasthit.point.y + Options.TileSize_half);
                    }
                    return new Vector2(0, int.MinValue);
                case Direction_move.Left:
                    lasthit = Physics2D.Raycast(centerpos, Vector2.left, Mathf.Infinity, layer_Collision);
                    if (lasthit.collider != null)
                    {
                        return new Vector2(lasthit.point.x + Options.TileSize_half, lasthit.point.y);
                    }
                    return new Vector2(int.MinValue, 0);
                case Direction_move.Right:
                    lasthit = Physics2D.Raycast(centerpos, Vector2.right, Mathf.Infinity, layer_Collision);
                    if (lasthit.collider != null)
                    {
                        return new Vector2(lasthit.point.x - Options.TileSize / 2, lasthit.point.y);
                    }
                    return new Vector2(int.MaxValue, 0);
            }
            lasthit = new RaycastHit2D();
            return centerpos;
        }

        private void On_Drag(Gesture gesture)
        {
            On_Swipe(gesture);
        }

        /// <summary>
        /// Acts only after the first move and while the shield UI is idle: it uses a shield if item
        /// "2001" has any left, and otherwise opens the shield UI through the other onBeign
        /// overload.
        /// </summary>
        void onShield_Start()
        {
            if (!isGamebegin) return;
            if (!gameCtl.UI_Use_Prop_Shield_2001.isBegin)
            {
                if (ItemDataCtl.instance.getItemDataFormIditem("2001").current_num_user > 0)
                {
                    onShield_use();
                }
                else
                {
                    gameCtl.UI_Use_Prop_Shield_2001.onBeign(0, string.Empty, 7, null, false, true);
                }
            }
        }

        /// <summary>
        /// Turns on the shield, spends one item "2001", saves user item data, tints the sprite and
        /// starts the shield UI with a callback that removes the shield; onShield_end ends it early
        /// on death.
        /// </summary>
        void onShield_use()
        {
            shieldOb.SetActive(true);
            ItemDataCtl.instance.getItemDataFormIditem("2001").changeCurrent_num_user(-1);
            Service.instance.saveuseritemdata();

            StartCoroutine(shieldChangeColor());
            gameCtl.UI_Use_Prop_Shield_2001.onBeign("2001", 5, callbackComplete_Use_Prop_Shield, true, true);

			gameCtl.playerTriggerSound.onPlaySound_player_shield();
        }

        /// <summary>
        /// isStart stops this callback from touching objects after this component has been
        /// destroyed.
        /// </summary>
        void callbackComplete_Use_Prop_Shield()
        {
            if (!isStart) return;
            shieldOb.SetActive(false);
            Instantiate(player_shieldEndEffect, transform.position, Quaternion.identity);
        }
		
        //使用道具复活，结束护盾
        void onShield_end()
        {
            gameCtl.UI_Use_Prop_Shield_2001.onEnd();
        }

        /// <summary>
        /// Copies the shared shield color each frame while the shield object is active, then
        /// restores white.
        /// </summary>
        IEnumerator shieldChangeColor()
        {
            var material = GetComponent<SpriteRenderer>().material;

            while (shieldOb.activeSelf)
            {
                material.color = gameCtl.animationColorCtl_shield.currentColor;
                yield return null;
            }
            material.color = Color.white;
        }



        /// <summary>
        /// Traces are logged only during play; storing the position in tgt's local space lets it be
        /// resolved again after tgt moves.
        /// </summary>
        public void traces_Add(Transform tgt)
        {
            if (!gameCtl.isBeginPlay) return;
            var ht = new Hashtable();
            ht["pos"] = tgt.InverseTransformPoint(transform.position);
            ht["direction"] = direction_move_last;
            ht["transform_tgt"] = tgt;
            traces.Add(ht);


        }

        /// <summary>
        /// Reads the newest trace without removing it; an empty traces list throws.
        /// </summary>
        void traces_pop(out Vector3 pos, out Direction_move direction)
        {
            var item = traces[traces.Count - 1];
            pos = ((Transform)item["transform_tgt"]).TransformPoint((Vector3)item["pos"]);
            direction = (Direction_move)(int)item["direction"];
        }

        /// <summary>
        /// Index of the newest trace, or −1 when the list is empty.
        /// </summary>
        public int traces_last_listPos()
        {
            return traces.Count - 1;
        }

        public Vector3 traces_Pos(int index)
        {
            var item = traces[index];
            return ((Transform)item["transform_tgt"]).TransformPoint((Vector3)item["pos"]);
        }


        /// <summary>
        /// Set in onKill and read by onRelifetype to choose how the player revives.
        /// </summary>
        PlayerRelifeType lastPlayerRelifeType;

        /// <summary>
        /// Ignored outside play or during a level transition. Stops the move, ends play and marks
        /// the player dead. With an active shield, the shield ends and the player revives at once
        /// with play resuming; otherwise the player is hidden and the death effect, camera shake,
        /// screen tint and sound run.
        /// </summary>
        public void onKill(PlayerRelifeType relifetype)
        {


            if (!gameCtl.isBeginPlay || isLevelNextMoveing) return;

            onMoveComplete();

            lastPlayerRelifeType = relifetype;

            Debug.Log("杀死玩家");

            gameCtl.isBeginPlay = false;
            isKill = true;

            reset();
            if (shieldOb.activeSelf)
            {
                onShield_end();
                onRelife(true);
            }
            else
            {
                _animator.enabled = false;
                Instantiate(player_die, transform.position, Quaternion.identity);
                gameCtl.cameraCtl.DoShake_Rot_L(0.03f, 0.001f);
                GetComponent<Renderer>().enabled = false;
                gameCtl.onScreenLightEffect(null, gameCtl.maincolor_enemy_org);
				gameCtl.playerTriggerSound.onPlaySound_player("player_die");
            }

        }

        /// <summary>
        /// Shows the player again, notifies every trigger inside a screen-sized box, then moves
        /// according to the stored revive type.
        /// </summary>
        public void onRelife(bool onRelifeComplete_gameBegin=false)
        {          
            gameCtl.playerTriggerSound.onPlaySound_player("player_relife");
            GetComponent<Renderer>().enabled = true;
            _animator.enabled = true;
            onKillScreenEnemy();

            onRelifetype(onRelifeComplete_gameBegin);
        }

        /// <summary>
        /// BoxCastAll with zero distance works as an overlap test of a screen-sized box centered on
        /// the player.
        /// </summary>
        void onKillScreenEnemy()
        {
            var currentpos = transform.position;
            var raycastAll = Physics2D.BoxCastAll(currentpos, gameCtl.cameraCtl.ScreenSize, 0, Vector3.zero, 0, layer_Collision_moveComplete);
            foreach (var item in raycastAll)
            {
                var ipt = item.collider.GetComponent<IPlayerTrigger>();
                if (ipt != null)
                {
                    ipt.onPlayerRelife();
                }
            }

        }

        /// <summary>
        /// backPrevPos walks back to the newest trace; childLevel restarts the vertical run and
        /// always resumes play; any other type stays in place. onMove_relife sets isMoving before
        /// its first yield, so onCheckRelifeing already sees the move.
        /// </summary>
        void onRelifetype(bool onRelifeComplete_gameBegin=false)
        {
            if (lastPlayerRelifeType == PlayerRelifeType.backPrevPos)
            {
                Vector3 tgtpos;
                Direction_move direction;
                traces_pop(out tgtpos, out direction);

                StartCoroutine(onMove_relife(direction, tgtpos));
            }
            else if (lastPlayerRelifeType == PlayerRelifeType.childLevel)
            {
                StartCoroutine(onMove_auto_v());
                onRelifeComplete_gameBegin = true;
            }
            StartCoroutine(onCheckRelifeing(onRelifeComplete_gameBegin));
        }

        /// <summary>
        /// isKill stays set, rejecting swipes and double taps, until the revive move ends.
        /// </summary>
        IEnumerator onCheckRelifeing(bool onRelifeComplete_gameBegin=false)
        {
            while (isMoving)
            {
                yield return null;
            }
            isKill = false;

            if (onRelifeComplete_gameBegin)
            {
                gameCtl.isBeginPlay = true;
            }
        }
    }
}
