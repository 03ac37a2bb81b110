using UnityEngine;

/// <summary>
/// Has no fields, and its Start hook does nothing.
/// </summary>
public class AchievementManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

}
