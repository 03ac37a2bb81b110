using UnityEngine;

/// <summary>
/// A gate of a room base. dirx and diry are the grid step to the room behind it: the +x wall
/// leads north (0,1), -x south (0,-1), -z east (1,0) and +z west (-1,0).
/// </summary>
public class OpenGate : MonoBehaviour {
	public int dirx;
	public int diry;
	// Shown while the gate is shut.
	public GameObject door;
	// Holds the ChangeMap trigger; shown once the gate is open.
	public GameObject passage;

	// Opens only toward a room: behind a dead end there is no room to load.
	public void Open () {
		MapList maplist = GameObject.Find ("DataHolder").GetComponent<MapList> ();
		int id = maplist.GetCurrentMapList () [maplist.GetCurrentRoom ().posX + dirx, maplist.GetCurrentRoom ().posY + diry].MapID;
		if (id >= 0 && id <= 2) {
			door.SetActive (false);
			passage.SetActive (true);
		}
	}
}
