/*
 * A snake's projectile that flies straight toward tgt, which Prop_snake sets when spawning it. Its
 * colour fades from the enemy colour to the current level colour through an added
 * AnimationColorCtl. It ends and leaves a hit effect when it comes within 0.5 units of tgt, hits
 * anything but the player, or the player respawns. Touching the player kills them and also plays
 * the hit sound.
 */
using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// Prop_snakeArrow.cs
	/// 杀人蛇子弹
	/// </summary>
	public class Prop_snakeArrow : MonoBehaviour,IPlayerTrigger
	{
		[HideInInspector]
		public Vector2 tgt;

		[HideInInspector]
		private AnimationColorCtl animationColorCtl;
		private Material material;
		public float movespeed = 512f;

		public GameObject prop_snakeArrowEffect;

		void Start()
		{
			material = GetComponent<Renderer>().material;

			animationColorCtl = this.gameObject.AddComponent<AnimationColorCtl>();
			animationColorCtl.startColor = GameCtl.instance.maincolor_enemy;
			animationColorCtl.endColor = GameCtl.instance.getCurrentLevel_maincolor();
		}

		void Update()
		{
			material.SetColor ("_Color", animationColorCtl.currentColor);
			transform.position = Vector2.MoveTowards(transform.position, tgt, movespeed * Time.deltaTime);
			
			// MoveTowards stops exactly on tgt, so the 0.5 threshold is always reached.
			if(((Vector2)transform.position - tgt).magnitude < 0.5f){
				onMoveComplete();
			}

		}

		void OnCollisionEnter2D(Collision2D coll){
			if(coll.transform.gameObject !=	GameCtl.instance.player){
				destoty();
			}
		}

		void OnTriggerEnter2D(Collider2D other){
			onPlayerTrigger();
		}
		//IPlayerTrigger
		public void onPlayerTrigger ()
		{
			GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);

			onMoveComplete();
		}
		
		public void onPlayerRelife ()
		{
			destoty();
		}


		void onMoveComplete(){

			GameCtl.instance.playerTriggerSound.onPlaySound("prop_snakeArrow");

			destoty();
		}

		void destoty(){
			Instantiate(prop_snakeArrowEffect,transform.position,transform.rotation);
			Destroy(this.gameObject);
		}


	}
}
