/*
 * Destroys its GameObject destroyTime seconds after the component starts.
 */
using UnityEngine;

public class DestroyTime : MonoBehaviour {

	public float destroyTime = 1.0F;
    
	void Start () {
        Destroy(gameObject, destroyTime);
    }
        
        
	void Update () {
        
    }
}
