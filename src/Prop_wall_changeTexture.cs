/*
 * On Start, sets this object's material texture to the wall texture GameCtl provides.
 */
using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// Prop_wall_changeTexture.cs
	/// 掉落地砖
	/// </summary>
	public class Prop_wall_changeTexture : MonoBehaviour {


		void Start(){
			GetComponent<Renderer>().material.mainTexture = GameCtl.instance.getTexture_wall();
		}		
	}
}
