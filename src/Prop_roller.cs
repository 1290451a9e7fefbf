/*
 * A rolling hazard that first slides along one axis to line up with the player, then follows the
 * player's recorded trail of positions until destroyed. onAction starts two coroutines. One waits
 * for the player to stop moving and records the trail index to start from. The other waits until
 * GameCtl allows action, pauses half a second, then moves the roller. Touching the player kills
 * them and destroys the roller. While active, colliding with anything other than the player also
 * destroys it and spawns a particle effect tinted with the enemy colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TORVARIO
{
	/// <summary>
	/// Prop_roller.cs
	/// roller
	/// </summary>
	public class Prop_roller : MonoBehaviour,IPlayerTrigger {

		public Direction_move direction_move;
		public GameObject Prop_bird_destoryEffect;
		private bool isAction = false;
		
		private int traces_last_listPos;
		
		private bool isDestroy = false;

		private float movespeed = 768f;

		public void onAction(){

			Destroy(GetComponent<MainColor>());
			gameObject.AddComponent<AnimationColor_enemy>();

			this.GetComponent<Animator>().Play("move");
			isAction = true;
			StartCoroutine(onGetplayertraces_lastPos());
			Vector2 tgt = Vector2.zero;

			// Left and Right rollers keep their y and head for the player's x; other directions
			// keep their x and head for the player's y.
			if(direction_move == Direction_move.Left || direction_move == Direction_move.Right){
				tgt = new Vector2(GameCtl.instance.player.transform.position.x,transform.position.y);
			}else{
				tgt = new Vector2(transform.position.x,GameCtl.instance.player.transform.position.y);
			}

			StartCoroutine(onMoving(tgt));
			GameCtl.instance.playerTriggerSound.onPlaySound("Prop_roller");
		}	
	
		void OnTriggerEnter2D(Collider2D other){
			onPlayerTrigger();
		}

		void OnCollisionEnter2D(Collision2D coll){
			// Player contact goes through the trigger path; before onAction sets isAction, other
			// collisions are ignored.
			if(coll.transform.gameObject != GameCtl.instance.player && isAction){
				destory();
			}	
		}

		IEnumerator onGetplayertraces_lastPos(){
			GameCtl gameCtl = GameCtl.instance;
			// The index is read only after the player stops, so it reflects the trail once the
			// current move has ended.
			while(gameCtl.playerCtl.isMoving){
				yield return null;
			}

			traces_last_listPos = gameCtl.playerCtl.traces_last_listPos();
		}


		IEnumerator onMoving(Vector2 firstPos){
			GameCtl gameCtl = GameCtl.instance;

			while(!gameCtl.isCanAction){

				yield return null;
			}

			yield return new WaitForSeconds(0.5f);


			// MoveTowards clamps at the target, so the distance reaches zero rather than
			// overshooting, and the loop always ends.
			while((firstPos - (Vector2)transform.position).magnitude > 1f){
				transform.position = Vector2.MoveTowards(transform.position,firstPos,movespeed*Time.deltaTime);

				Debug.Log(transform.position);
				yield return null;
			}

			Vector3 tgt = transform.position;

			while(!isDestroy){

				// A new trail point is fetched only once the current one is within 1 unit.
				if((transform.position - tgt).magnitude < 1f){
					getMoveTgt(out tgt);
				}

				transform.position = Vector2.MoveTowards(transform.position, tgt, movespeed * Time.deltaTime);

				yield return null;
			}
		}


		/// <summary>
		/// Returns the trail position at the current index and advances only while it is below the
		/// player's latest index, so the roller comes to rest on the newest point.
		/// </summary>
		void getMoveTgt(out Vector3 tgt){
			tgt = GameCtl.instance.playerCtl.traces_Pos(traces_last_listPos);
			if(traces_last_listPos >= GameCtl.instance.playerCtl.traces_last_listPos()){
				return;
			}
			traces_last_listPos ++;
		}

		//IPlayerTrigger
		public void onPlayerTrigger ()
		{
			GameCtl.instance.playerCtl.onKill (PlayerRelifeType.backPrevPos);

			destory();
		}
		
		/// <summary>
		/// On player respawn an active roller is removed; one not yet activated stays in place.
		/// </summary>
		public void onPlayerRelife ()
		{
			if(isAction){
				destory();
			}
		}

		void destory(){
			Debug.Log(transform.position);
			isDestroy = true;
			GameObject effect = Instantiate(Prop_bird_destoryEffect,transform.position,Quaternion.identity) as GameObject;
			
			effect.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = GameCtl.instance.maincolor_enemy;
			
			Destroy(this.gameObject);
		}

	}
}
