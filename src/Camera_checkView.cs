/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class Camera_checkView : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
