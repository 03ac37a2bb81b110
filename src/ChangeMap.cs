/*
 * When the player enters this trigger, steps the current room by the parent OpenGate's dirx and
 * diry and loads scene 3 through SplashSceen.
 */
using UnityEngine;


public class ChangeMap : MonoBehaviour {
	MapList mapData;
	Map currentRoom;
	// Use this for initialization
	void Start () {
		// Without a DataHolder, mapData stays null and the trigger does nothing.
		if (GameObject.Find ("DataHolder")) {
						mapData = GameObject.Find ("DataHolder").GetComponent<MapList> ();
			currentRoom = mapData.GetCurrentRoom();
				}
	}
void OnTriggerEnter(Collider col){
	if (col.gameObject.tag == "Player" && mapData!=null) {
				mapData.SetCurrentRoom(currentRoom.posX+GetComponentInParent<OpenGate>().dirx, currentRoom.posY+GetComponentInParent<OpenGate>().diry);

			SplashSceen.instance.LoadScene(3);
				}
		}

}
