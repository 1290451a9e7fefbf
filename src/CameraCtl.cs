/*
 * Moves the camera after the player in one of four follow modes chosen by level events, and
 * applies a decaying one-sided position shake or a random roll shake. Start places the camera at x
 * 768, measures the visible world area and subscribes to level events, and OnDestroy removes the
 * same handlers. Level events only pick the mode; the camera moves only between onMove and
 * onMoveStop, and onMove supplies the player transform that Update reads. OriginalPos is the x
 * that a position shake offsets from and snaps back to, set by resetPos and by the start of a
 * child level.
 */
using UnityEngine;

namespace TORVARIO
{
	public class CameraCtl : MonoBehaviour
	{

        /// <summary>
        /// move_h follows player x and y; move_v keeps the camera x and follows player y;
        /// move_v_auto does the same but aims 500 units above the player;
        /// move_vToplayerInitPos_child glides to the fixed target set in onInitComplete.
        /// </summary>
        enum Move_type
        {
            move_h,
            move_v,
            move_vToplayerInitPos_child,
            move_v_auto,
        }

        Camera _camera;
		/// <summary>
		/// Its z is the camera's starting z and is reused as the z of every follow target; its x of
		/// 768 is the start x.
		/// </summary>
		Vector3 v3Distance;
        Move_type move_type;
        [HideInInspector]
		public Vector2 ScreenSize;
        bool isMove;
        Transform player;
        Vector3 tgt_move_vToplayerInitPos_child;

        Vector3 v3_tem;
        /// <summary>
        /// Only resetPos and onLevelBegin_child update this; it does not track the camera as it
        /// follows.
        /// </summary>
        float OriginalPos;
        //-----------------震动特效--------------------
        public  bool   shakePosition ;
        public  bool   shakeRotation ;
        public  bool   isShakeRunning;
        /// <summary>
        /// For a position shake this is a world-unit x offset; for a rotation shake it bounds the
        /// random change to the quaternion z. Update lowers it every frame.
        /// </summary>
        public  float  shakeIntensity = 50;
        public  float  shakeDecay = 10;
        public float movespeed = 1;
        bool isPosLeft = true;
        bool isRotLeft = true;
        //-----------------震动特效--------------------

        void Start ()
		{
			_camera = Camera.main;
			v3Distance = new Vector3 (768, 0, transform.position.z);
			// resetPos reads v3Distance.x, so v3Distance has to be set before this call.
			resetPos ();
            // The listening call ending in _1 takes a handler with an object argument, which here
            // carries the direction of the next level.
            EventManager.StartListening_1(LevelEvent.INITCOMPLETE, onInitComplete);

            EventManager.StartListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
            EventManager.StartListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin_child);
            EventManager.StartListening(LevelEvent.LEVEL_PASS, onLEVEL_PASS);
            // The end of a child level goes to the same handler as a level start, putting the
            // camera back into vertical follow.
            EventManager.StartListening(LevelEvent.LEVEL_END_CHILD, onLEVEL_BEGIN);
            EventManager.StartListening(LevelEvent.LEVEL_BEGIN, onLEVEL_BEGIN);

            initCameraInScreenSize ();
		}
        void OnDestroy()
        {
            EventManager.StopListening_1(LevelEvent.INITCOMPLETE, onInitComplete);

            EventManager.StopListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass_gochild);
            EventManager.StopListening(LevelEvent.LEVEL_BEGIN_CHILD, onLevelBegin_child);
            EventManager.StopListening(LevelEvent.LEVEL_PASS, onLEVEL_PASS);
            EventManager.StopListening(LevelEvent.LEVEL_END_CHILD, onLEVEL_BEGIN);
            EventManager.StopListening(LevelEvent.LEVEL_BEGIN, onLEVEL_BEGIN);
        }
        //移动画布到地图出生点
        public void resetPos()
        {
            transform.position = new Vector3(768, 0,transform.position.z);
            isMove = false;
            OriginalPos = v3Distance.x;
        }

        /// <summary>
        /// 初始化相机渲染区域宽高
        /// </summary>
        void initCameraInScreenSize ()
		{
			// The z given is the distance from the camera to the z = 0 plane, so both corners are
			// measured on that plane. The second point uses negative pixelHeight, so its world y
			// lies below the first and the height comes out as tpLeft.y minus tpRight.y.
			var camLeft = new Vector3 (0, 0, -transform.position.z);
			var camRight = new Vector3 (Camera.main.pixelWidth, -Camera.main.pixelHeight, -transform.position.z);

			var tpLeft = Camera.main.ScreenToWorldPoint (camLeft);
			var tpRight = Camera.main.ScreenToWorldPoint (camRight);

			ScreenSize = new Vector2 (tpRight.x - tpLeft.x, tpLeft.y - tpRight.y);
            Debug.Log (ScreenSize);
		}

        /// <summary>
        /// isMove is set true only here, so player is always assigned before Update dereferences
        /// it.
        /// </summary>
        public void onMove(Transform player)
        {
            this.player = player;
            isMove = true;
        }
        public void onMoveStop()
        {
            isMove = false;
        }
        void onLevelPass_gochild()
        {
            move_type = Move_type.move_h;
        }
        void onLevelBegin_child()
        {
            // Child type 0 picks the automatic mode with the 500-unit lift; any other type picks
            // plain vertical follow.
            if (GameCtl.instance.getCurrentLevlechild_type() == 0)
            {
                move_type = Move_type.move_v_auto;

            }else
            move_type = Move_type.move_v;

            // The cast truncates, so a target x of 1234.7 gives 1234. If onInitComplete has not
            // run yet, the target is still Vector3.zero and this gives 0.
            OriginalPos = (int)tgt_move_vToplayerInitPos_child.x;//记录摄像体原始X
        }
        void onLEVEL_PASS()
        {
            move_type = Move_type.move_v;
        }
        void onLEVEL_BEGIN()
        {
            move_type = Move_type.move_v;
        }
        void onInitComplete(object Direction_NextLevel)
        {
            // The object is unboxed to int before the enum cast, so anything other than a boxed
            // int or int-based enum throws InvalidCastException.
            Direction_move direction = (Direction_move)(int)Direction_NextLevel;
           var  playerPos = GameCtl.instance.getPlayerInitPos_child();
            // Both directions set the same target: the child spawn point plus half a tile in x and
            // y, with v3Distance.z added to its z rather than replacing it. Any other direction
            // leaves the mode unchanged.
            switch (direction)
            {
                case Direction_move.Left:
                    {
                        tgt_move_vToplayerInitPos_child = playerPos.transform.position+new Vector3(Options.TileSize/2,Options.TileSize/2,v3Distance.z ) ;
                        move_type = Move_type.move_vToplayerInitPos_child;
                        break;
                    }
                case Direction_move.Right:
                    {
                        tgt_move_vToplayerInitPos_child = playerPos.transform.position + new Vector3(Options.TileSize / 2, Options.TileSize / 2, v3Distance.z);
                        move_type = Move_type.move_vToplayerInitPos_child;
                        break;
                    }
            }
        }
        void Update()
        {
            if (isMove)
            {
                if (move_type == Move_type.move_h)
                {
                    // Each frame closes the fraction deltaTime times movespeed of the remaining
                    // gap, which eases out; at 60 fps with movespeed 1 that is about 1/60 per
                    // frame. It reads Camera.main but writes this transform, so the ease works
                    // only when they are the same object.
                    transform.position = Vector3.Lerp(_camera.transform.position, new Vector3(player.position.x, player.position.y, v3Distance.z), Time.deltaTime * movespeed);
                }
                else if (move_type == Move_type.move_v)
                {
                   v3_tem = new Vector3(transform.position.x, player.position.y, v3Distance.z);
                   transform.position = Vector3.Lerp(_camera.transform.position, v3_tem, Time.deltaTime * movespeed);
                }
                else if  (move_type == Move_type.move_vToplayerInitPos_child)
                {
                    transform.position = Vector3.Lerp(_camera.transform.position,tgt_move_vToplayerInitPos_child, Time.deltaTime * movespeed);
                }
                else if (move_type == Move_type.move_v_auto)
                {
                    v3_tem = new Vector3(transform.position.x, player.position.y+500, v3Distance.z);
                    transform.position = Vector3.Lerp(_camera.transform.position, v3_tem, Time.deltaTime * movespeed);
                }
            }
            #region --------------------震动特效---------------------
            // The shake runs after following in the same frame, so during a position shake the x
            // written here replaces the follow x for that frame.
            if (isShakeRunning)
            {
                if (shakeIntensity > 0)
                {
                    if (shakePosition == true)
                    {
                        float tem = shakeIntensity;
                        if (isPosLeft == false) tem = -tem;
                        // The offset stays on one side instead of alternating: a left shake of
                        // intensity 5 puts x at OriginalPos + 5, then shrinks toward OriginalPos
                        // as intensity falls.
                        transform.position = new Vector3(tem + OriginalPos, transform.position.y, v3Distance.z );
                    }
                    if (shakeRotation == true)
                    {
                        // The z of an identity quaternion is nudged directly and not normalized;
                        // small values give a small roll about z.
                        transform.rotation = new Quaternion(Quaternion.identity.x, Quaternion.identity.y, Quaternion.identity.z + UnityEngine.Random.Range(-shakeIntensity, shakeIntensity), Quaternion.identity.w);
                    }

                    // Decay is scaled by 50 times deltaTime: with decay 2.5 at 60 fps intensity
                    // drops by about 2.08 per frame, so 5 goes 2.92, 0.83, then below zero, giving
                    // three shaken frames.
                    shakeIntensity -= shakeDecay * Time.deltaTime * 50;
                }
                else
                {
                    // The end of a shake puts the rotation back to identity and x back to
                    // OriginalPos, which can jump the camera if it has followed the player away
                    // from that x.
                    transform.rotation = Quaternion.identity;
                    transform.position = new Vector3(OriginalPos, transform.position.y, v3Distance.z);
                    isShakeRunning = false;
                }
            }
            #endregion
        }

        #region --------------震动------------
        /// <summary>
        /// Presets: position shakes use intensity 5 and decay 2.5; rotation shakes use 0.02 and
        /// 0.01.
        /// </summary>
        public void shake_L()
        {
            DoShake_L(5, 2.5f);
        }
        public void shake_R()
        {
            DoShake_R(5, 2.5f);
        }
        public void shake_Rot_L()
        {
            DoShake_Rot_L(0.02f, 0.01f);
        }
        public void shake_Rot_R()
        {
            DoShake_Rot_R(0.02f, 0.01f);
        }


        public void DoShake_L(float _shakeIntensity = 5, float _shakeDecay = 2.5f)
        {
            shakeRotation = false;
            shakePosition = true;
            isPosLeft = true;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_R(float _shakeIntensity = 5, float _shakeDecay = 2.5f)
        {
            shakeRotation = false;
            shakePosition = true;
            isPosLeft = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_Rot_L(float _shakeIntensity = 0.02f, float _shakeDecay = 0.01f)
        {
            isRotLeft = true;
            shakeRotation = true;
            shakePosition = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }
        public void DoShake_Rot_R(float _shakeIntensity = 0.02f, float _shakeDecay = 0.01f)
        {
            isRotLeft = false;
            shakeRotation = true;
            shakePosition = false;

            DoShake(_shakeIntensity, _shakeDecay);
        }

        /// <summary>
        /// Starting a shake while one is running overwrites intensity and decay, which restarts it;
        /// no position is captured here.
        /// </summary>
        void DoShake(float _shakeIntensity = 5, float _shakeDecay = 5)
        {
            shakeIntensity = _shakeIntensity;
            shakeDecay = _shakeDecay;
            isShakeRunning = true;
        }
        #endregion
    }
}
