/*
 * A trap that grows a closing wall outward in both directions along one axis when the player
 * enters it, then makes the wall solid once the player has left. Start hides the grandparent's
 * renderer and disables the great-grandparent's collider. The trigger casts rays both ways to the
 * nearest wall or damage layer and turns each distance into a tile count. It then clones the
 * great-grandparent tile by tile, and each clone plays the closing animation. onCloseChangeWall
 * waits until no player overlaps the trap's box, then onCloseWall enables the collider, sets
 * layer_wall and adds Layer_wall.
 */
using UnityEngine;
using System.Collections;

namespace TORVARIO
{
	/// <summary>
	/// Prop_wallclose.cs
	/// 合闭墙壁
	/// </summary>
	public class Prop_wallclose : MonoBehaviour,IPlayerTrigger{
		public enum Direction{
			LR,//左右
			TB,//上下
		}

		private Renderer parentMeshRenderer;
		private Collider2D parentCollider2D;

		public Direction direction;

		//第一次点击触发
		private bool isFirst = false;


		void Start(){
			parentMeshRenderer = transform.parent.parent.GetComponent<Renderer>();
			parentMeshRenderer.enabled = false;
			
			parentCollider2D = transform.parent.parent.parent.GetComponent<Collider2D>();
			parentCollider2D.enabled = false;
		}

		public void onPlayComplete(){
			parentMeshRenderer.enabled = true;

			// An untouched instance, such as a spawned clone, goes solid as soon as its animation
			// completes. The touched one waits for onCloseChangeWall so the wall does not close on
			// the player.
			if(!isFirst){
				onCloseWall();
			}
		}

		void OnTriggerEnter2D(Collider2D other){
			onPlayerTrigger();
		}

		//IPlayerTrigger
		public void onPlayerTrigger ()
		{
			isFirst = true;

			// Disabling its own trigger collider stops a second touch from repeating the cloning.
			GetComponent<Collider2D>().enabled = false;

			GameCtl.instance.playerCtl.onMove_direction_move_last();

			int mask = 1 << LayerMask.NameToLayer("layer_wall") |  
						1 << LayerMask.NameToLayer("layer_damage");
		
			

			if(direction == Direction.LR){			
				RaycastHit2D hitinfo = Physics2D.Raycast(transform.position,Vector2.left,float.PositiveInfinity,mask);
				// The distance is truncated to whole units, then integer-divided by TileSize. For
				// example, if TileSize were 64, a wall 200 units away gives 3 clones.
				int p = (int)(transform.position.x - hitinfo.point.x);
				
				int toPos = p/Options.TileSize;

				StartCoroutine(onClone(direction,toPos,true));


				

				hitinfo = Physics2D.Raycast(transform.position,Vector2.right,float.PositiveInfinity,mask);
				p = (int)(hitinfo.point.x - transform.position.x);
				
				toPos = p/Options.TileSize;
				
				StartCoroutine(onClone(direction,toPos,false));
				

			}else{
				RaycastHit2D hitinfo = Physics2D.Raycast(transform.position,Vector2.up,float.PositiveInfinity,mask);
				int p = (int)(transform.position.y - hitinfo.point.y);
				
				int toPos = p/Options.TileSize;
				
				StartCoroutine(onClone(direction,toPos,true));


				hitinfo = Physics2D.Raycast(transform.position,Vector2.down,float.PositiveInfinity,mask);
				p = (int)(hitinfo.point.y - transform.position.y);
				
				toPos = p/Options.TileSize;
				
				StartCoroutine(onClone(direction,toPos,false));
			}


			transform.GetComponent<Animator>().Play("Prop_wallclose");
			StartCoroutine(onCloseChangeWall());
		}

		IEnumerator onCloseChangeWall(){

			int layer = 1 << LayerMask.NameToLayer("player");
			Vector2 size_self;
			if(direction == Direction.LR){

				// For LR the checked box is one tile wide and two tall; for TB it is two wide and
				// one tall.
				size_self = new Vector2(Options.TileSize,Options.TileSize*2);
			}else{
				
				size_self = new Vector2(Options.TileSize*2,Options.TileSize);
			}
			Vector3 org = transform.position;

			// A BoxCast with zero distance acts as an overlap test on the player layer and is
			// rechecked every frame.
			while(Physics2D.BoxCast(org,size_self,0,Vector3.zero,0,layer).collider != null){
				yield return null;
			}

			onCloseWall();
		}

		void onCloseWall(){
			parentCollider2D.enabled = true;
			parentCollider2D.gameObject.layer = LayerMask.NameToLayer("layer_wall");
			
			if(transform.parent.parent.parent.GetComponent<Layer_wall>() == null){
				transform.parent.parent.parent.gameObject.AddComponent<Layer_wall>();
			}
		}

		public void onPlayerRelife (){}

		IEnumerator onClone(Direction dict,int count,bool isopposite){

			GameObject ob = null;
			for (int i = 0; i < count; i++){
				if(dict == Direction.LR){
					if(!isopposite){
						// Clones sit (i+1) tiles from this object's parent along the closing axis
						// and are always shifted one tile negative on the other axis. For example,
						// with LR toward the right, clone 0 is at +TileSize x and -TileSize y.
						ob = Instantiate(transform.parent.parent.parent.gameObject,transform.parent.position+new Vector3((i+1)*Options.TileSize,-Options.TileSize),transform.rotation)as GameObject;
					}else{
						ob = Instantiate(transform.parent.parent.parent.gameObject,transform.parent.position-new Vector3((i+1)*Options.TileSize,Options.TileSize),transform.rotation)as GameObject;						                            
					}
				}else{
					if(!isopposite){
						ob = Instantiate(transform.parent.parent.parent.gameObject,transform.parent.position+new Vector3(-Options.TileSize,(i+1)*Options.TileSize),transform.rotation)as GameObject;						                            
					}else{	
						ob = Instantiate(transform.parent.parent.parent.gameObject,transform.parent.position-new Vector3(Options.TileSize,(i+1)*Options.TileSize),transform.rotation)as GameObject;						                            
					}
				}
				
				// Each clone becomes a sibling of the great-grandparent and starts its animation;
				// the 0.05 s wait spaces the clones out, so 4 clones take about 0.2 s.
				ob.transform.parent = transform.parent.parent.parent.parent;
				ob.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>().Play("Prop_wallclose");
				yield return new WaitForSeconds(0.05f);
			}
		}

		
		
	}
}
