/*
 * Holds wall textures and an index that advances on each LEVEL_PASS event, wrapping to 0 past the
 * end. reset shuffles the array by random GUID keys and restarts at 0.
 */
using UnityEngine;
using System.Linq;

namespace TORVARIO
{
	/// <summary>
	/// Prop_wall.cs
	/// 掉落地砖
	/// </summary>
	public class Prop_wall : MonoBehaviour {

		public Texture[] textures;
		public Texture firstwall;

		private int pos = 0;//当前贴图位置

		void Start(){
			EventManager.StartListening(LevelEvent.LEVEL_PASS,onLevelPass);
		}

		void OnDestroy(){
			EventManager.StopListening(LevelEvent.LEVEL_PASS,onLevelPass);
		}


		//监听事件
		void onLevelPass(){
			pos ++;
			
			if(pos >= textures.Length){
				pos = 0;
			}
		}

		public void reset(){
			textures = textures.OrderBy(n=>System.Guid.NewGuid()).ToArray();

			pos = 0;
		}


		public void getTexture(out Texture texture){
			texture = textures[pos];
		}
	}
}
