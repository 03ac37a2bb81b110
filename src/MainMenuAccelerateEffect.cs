using UnityEngine;

public class MainMenuAccelerateEffect : MonoBehaviour {
	Quaternion localrotation;
	
	void Start()
	{
		//initial value
		localrotation=this.transform.rotation;
	}

	// Update is called once per frame
	void Update ()
	{
		// Writes raw quaternion fields without normalizing; tilt scaled by 0.01 and 0.05 keeps the
		// rotation small.
		localrotation.x=(Input.acceleration.z + 0.8f) * 0.01f;
		localrotation.y=Input.acceleration.x*0.05f;
		// Moves 20 percent of the way each frame, so smoothing depends on frame rate.
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation,localrotation,0.2f);
	
	}
}
