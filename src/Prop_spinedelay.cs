/*
 * A delayed spike trap that reacts to touches only while GameCtl allows action. The first touch
 * sets the level colour, adds a colour animation and starts the action animation. onAction turns
 * on killing with the enemy colour and a sound. onActionCompleting turns killing off, re-enables
 * the colour animation and restores the level colour. onActionCompleted removes the colour
 * animation. Touches while killing is on send the player back to the previous position.
 */
using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// Prop_spinedelay.cs
	/// 木桩
	/// </summary>
	public class Prop_spinedelay : MonoBehaviour,IPlayerTrigger
	{
		private Animator _animator;
		private Material material;

		AnimationColor_enemy animationColor_enemy;
		private bool isAction = false;

		void Start(){
			_animator = GetComponent<Animator>();
			material = GetComponent<Renderer>().material;
		}

		void OnTriggerEnter2D(Collider2D other){
			onPlayerTrigger ();		
		}

		//IPlayerTrigger
		public void onPlayerTrigger ()
		{
			if(!GameCtl.instance.isCanAction){
				return;
			}

			if(isAction){
				GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
			}else{
				material.SetColor ("_Color", GameCtl.instance.getLevel_maincolor(transform.root.name));
				
				// The null check stops a later arming touch from adding a second colour component.
				if(animationColor_enemy == null){
					animationColor_enemy = this.gameObject.AddComponent<AnimationColor_enemy>();
				}

				_animator.Play("action");
				_animator.SetBool("isAction",true);
			}
		}
		
		public void onPlayerRelife (){}

		public void onAction(){
			isAction = true;

			if(animationColor_enemy!=null){
				animationColor_enemy.enabled = false;
			}

			material.SetColor ("_Color", GameCtl.instance.maincolor_enemy);
			GameCtl.instance.playerTriggerSound.onPlaySound("prop_spinedelay");
		}

		public void onActionCompleting(){
			isAction = false;

			if(animationColor_enemy!=null){
				animationColor_enemy.enabled = true;
			}
			
			material.SetColor("_Color",GameCtl.instance.getLevel_maincolor(transform.root.name));
			_animator.SetBool("isAction",false);
		}

		public void onActionCompleted(){
			if(animationColor_enemy!=null){
				Destroy(animationColor_enemy);
				animationColor_enemy = null;
			}
		}
		
		
	}
}
