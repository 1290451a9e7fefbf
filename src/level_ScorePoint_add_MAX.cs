/*
 * Shows in the attached Text the value of item 113's last level, keyed by the level count, e.g.
 * "5" for five levels.
 */
using UnityEngine;

using UnityEngine.UI;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TORVARIO{
	public class level_ScorePoint_add_MAX : MonoBehaviour {

		void Start () {

			JToken temp =Service.instance.item  ["113"]["levels"];
			GetComponent<Text> ().text = temp[((JObject)temp).Count.ToString()]["value"].ToString ();
		
		}




	}
	
}
