/*
 * Patrolling enemy that moves back and forth on one axis between two stop points. Start subscribes
 * to CanActionCHANGE, which pauses or resumes its Animator. It also subscribes to INITCOMPLETE,
 * which computes the stop points and starts the move loop. Both listeners are removed in OnDestroy
 * and again in destory. Contact while frozen destroys the bird with a tinted particle effect.
 * Otherwise contact kills the player and sends them back to the previous position. A player relife
 * always destroys it.
 */
using UnityEngine;
using System.Collections;
using TORVARIO;

namespace TORVARIO
{
	public class Prop_bird : MonoBehaviour, IPlayerTrigger
    {
        /// <summary>
        /// This nested enum hides the namespace-level Direction_move inside this class, which is
        /// why initPos writes TORVARIO.Direction_move.
        /// </summary>
        public enum Direction_move
        {
            LR,
            TB
        }
        public Direction_move direction_move;
        /// <summary>
        /// Each frame moves the bird movespeed * 0.015 units, so the default of 128 gives 1.92
        /// units per frame.
        /// </summary>
        public float movespeed = 128;
        public GameObject Prop_bird_destoryEffect;
        /// <summary>
        /// True while heading for endPos, false while returning to beginPos.
        /// </summary>
        private bool isBeginToEnd = true;

        private bool isMove=true;
        private Vector2 beginPos;
        private Vector2 endPos;
        private int layer_Collision;
        private GameCtl gameCtl;

        private RaycastHit2D lasthit;


        private void Start()
        {
             gameCtl = GameCtl.instance;
             // Only wall and damage layers limit the patrol path.
             layer_Collision = (1 << LayerMask.NameToLayer("layer_wall")) |
                (1 << LayerMask.NameToLayer("layer_damage"));

            EventManager.StartListening(LevelEvent.CanActionCHANGE, onColorChange);
            EventManager.StartListening_1(LevelEvent.INITCOMPLETE, init);
        }
        private void OnDestroy()
        {
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
            EventManager.StopListening_1(LevelEvent.INITCOMPLETE, init);
        }
        /// <summary>
        /// The event argument is ignored; INITCOMPLETE is only used as the signal that the level is
        /// ready to be queried.
        /// </summary>
        private void init(object Direction_NextLevel)
        {
            initPos();
            StartCoroutine(onmove_BeginToEnd());
        }
        private void initPos() {
            // LR uses the Left and Right stop points and TB the Top and Org stop points. Each is
            // found by the player movement query from the bird's current position.
            if (direction_move == Direction_move.LR) {
                beginPos = PlayerCtl.getMoveTgt(TORVARIO.Direction_move.Left, transform.position, layer_Collision, out lasthit);
                endPos = PlayerCtl.getMoveTgt(TORVARIO.Direction_move.Right, transform.position, layer_Collision, out lasthit);
            }
            else {
                beginPos = PlayerCtl.getMoveTgt(TORVARIO.Direction_move.Top, transform.position, layer_Collision, out lasthit);
                endPos = PlayerCtl.getMoveTgt(TORVARIO.Direction_move.Org, transform.position, layer_Collision, out lasthit);
            }
        }
        private void onColorChange()
        {
            if (!GameCtl.instance.isCanAction)
            {
                GetComponent<Animator>().speed = 0;
            }
            else
            {
                GetComponent<Animator>().speed = 1;
            }
        }
        private IEnumerator onmove_BeginToEnd()
        {
            while (isMove)
            {
                // While actions are disabled the bird holds still, but the loop keeps polling
                // every frame.
                if (gameCtl.isCanAction)
                {
                    if (isBeginToEnd)
                    {
                        transform.position = Vector2.MoveTowards(transform.position, endPos, movespeed * 0.015f);
                        // Coming within 0.5 units of the target flips the direction, then the bird
                        // pauses one second before the return leg.
                        if (((Vector2)transform.position - endPos).magnitude < 0.5f)
                        {
                            isBeginToEnd = false;
                            yield return new WaitForSeconds(1f);
                        }
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, beginPos, movespeed * 0.015f);
                        if (((Vector2)transform.position - beginPos).magnitude < 0.5f)
                        {
                            isBeginToEnd = true;
                            yield return new WaitForSeconds(1f);
                        }
                    }
                }
                yield return null;
            }
        }
        /// <summary>
        /// 触发器触发事件
        /// </summary>
		void OnTriggerEnter2D(Collider2D other)
		{
			onPlayerTrigger();
		}
        public void onPlayerTrigger()
        {
            if (GameCtl.instance.getIsFreeze())
            {
                destory();
            }
            else
            {
                GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
            }
        }
        public void onPlayerRelife()
        {
            destory();
        }
        private void destory()
        {
            Debug.Log("bird destory");
            GameObject tem = Instantiate(Prop_bird_destoryEffect, transform.position,Quaternion.identity) as GameObject;
            tem.transform.GetChild(0).GetComponent<ParticleSystem>().startColor=GameCtl.instance.maincolor_enemy;
            // Clearing isMove makes the patrol loop exit at its next check.
            isMove = false;
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
            EventManager.StopListening_1(LevelEvent.INITCOMPLETE, init);
            Destroy(gameObject);
        }
	}
}
