using UnityEngine;

public class FollowCamera : MonoBehaviour {
	public GameObject character;
	public bool isFollowing = true;
	
	Vector3 velocity  = Vector3.zero;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (isFollowing){
			// The offset is in the character's local space, so the camera turns with the
			// character.
			Vector3 targetpos = character.transform.TransformPoint(new Vector3(13.5f,11f,-13.5f));
			// A smooth time of one frame keeps the lag small.
			transform.position = Vector3.SmoothDamp(transform.position,targetpos,ref velocity, Time.deltaTime);
		}
		
	}
}
