/*
 * A turret enemy, derived from MainColor, that fires an arrow in the direction it faces and
 * freezes its animation while GameCtl disallows action. Start tints the material with the level
 * colour, builds a mask of wall, damage, moving-wall and door layers, and subscribes to
 * CanActionCHANGE; OnDestroy removes that subscription. onShoot does nothing until OnBecameVisible
 * has run once. It raycasts to the first blocking collider, switches to the enemy colour, and
 * spawns the shot effect and an arrow aimed at the hit point. onShootComplete restores the level
 * colour.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TORVARIO
{
	/// <summary>
	/// Prop_snake.cs
	/// 杀人蛇
	/// </summary>
	public class Prop_snake : MainColor
	{

		public GameObject Prop_snakeArrow;
		public Transform shootPos;
		public Transform shootEffectPos;
		public GameObject shootEffect;

		private Vector2 tgt;

		private int layer_Collision;

		private bool isInit = false;

		private AnimationColor_enemy _AnimationColor_enemy;

		private bool isShoot = false;


		protected override void Start(){

			rend = GetComponent<Renderer>();
			rend.material.SetColor("_Color",GameCtl.instance.getLevel_maincolor(transform.root.name));

			layer_Collision = 1 << LayerMask.NameToLayer("layer_wall") |  
				1 << LayerMask.NameToLayer("layer_damage") | 
				1 << LayerMask.NameToLayer("layer_wall_move") |
					1 << LayerMask.NameToLayer("layer_door");

			EventManager.StartListening(LevelEvent.CanActionCHANGE,onColorChange);

			// An object already on screen at Start is marked initialised right away, so onShoot
			// works without waiting for a visibility change.
			if(GetComponent<Renderer>().isVisible){
				OnBecameVisible();
			}
		}
		void OnDestroy(){
			EventManager.StopListening(LevelEvent.CanActionCHANGE,onColorChange);
		}

		protected override void OnBecameVisible(){

			if(isInit){
				return;
			}

			isInit = true;
		}

		protected override void setColor(){

			if(GameCtl.instance.getIsFreeze()){
				rend.material.SetColor("_Color",GameCtl.instance.getLevel_maincolor(transform.root.name));
			}

		}

		
		void onColorChange(){
			Animator ani = GetComponent<Animator>();

			if(!GameCtl.instance.isCanAction){

				// The colour animation is added only while frozen; when action resumes, any added
				// component is destroyed and the animator runs again.
				if(GameCtl.instance.getIsFreeze()){
					_AnimationColor_enemy = this.gameObject.AddComponent<AnimationColor_enemy>();
				}

				ani.speed = 0f;
			}else{
				ani.speed = 1f;

				if(_AnimationColor_enemy){
					Destroy(_AnimationColor_enemy);
					_AnimationColor_enemy = null;
				}
			}

		}

		void onDestory(){
			EventManager.StopListening(LevelEvent.CanActionCHANGE,onColorChange);
		}

		//开火
		public void onShoot(){
			if(isInit){
				// Rotating Vector2.left by the transform gives the facing; for example, a 180°
				// z-rotation fires to the right.
				RaycastHit2D hitinfo = Physics2D.Raycast(shootPos.position,transform.rotation*Vector2.left,float.PositiveInfinity,layer_Collision);

				// If nothing is hit, tgt keeps its previous value (zero before the first hit) and
				// the arrow still spawns toward it.
				if(hitinfo.collider != null){
					tgt = hitinfo.point;
				}else{
					Debug.Log("地图设置错误");
				}

				rend.material.SetColor("_Color",GameCtl.instance.maincolor_enemy);
				isShoot = true;
				Instantiate(shootEffect,shootEffectPos.position,transform.rotation);

				//语音
				GameCtl.instance.playerTriggerSound.onPlaySound("prop_snake");

				GameObject ob = Instantiate(Prop_snakeArrow,shootPos.position,transform.rotation) as GameObject;
				ob.GetComponent<Prop_snakeArrow>().tgt = tgt;
			}
		}

		public void onShootComplete(){
			isShoot = false;
			rend.material.SetColor("_Color",GameCtl.instance.getLevel_maincolor(transform.root.name));
		}
		
		
	}
}
