/*
 * When the player enters this trigger, puts the player under crowd control and starts the boss
 * scenario on the ScenarioDirector object.
 */
using UnityEngine;

public class BossRoomPortal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider col) {
		if(col.tag=="Player"){
			col.GetComponent<CharaController>().GotCrowdControl();
			GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>().DoScenarioBoss();
		}
	}
}
