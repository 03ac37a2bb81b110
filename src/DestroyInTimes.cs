/*
 * Destroys its own game object timer seconds after each time the component is enabled.
 */
using UnityEngine;

public class DestroyInTimes : MonoBehaviour {
	public float timer = 1.5f;
	// Use this for initialization
	void Start () {
	
	}


	void OnEnable() {
		Invoke ("DestroySelf", timer);
	}
	
	void DestroySelf () {
			Destroy (this.gameObject);
	}
	
	void Update () {
	
	}
}
