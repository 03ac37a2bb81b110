using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The map panel's room container (mapSum). It makes a cell from the room template for each room
/// of the grid, sets a boss mark on each boss room, and keeps the completed room clicked last as
/// the target of the MOVE button.
/// </summary>
public class MapRoomLoader : MonoBehaviour {
	// Cell template: MapRoomInfo with an Image, a Button and the home mark as child 0.
	public GameObject room;
	// Boss mark template: BossMapMark, under the panel that holds the marks.
	public GameObject bossMark;
	// Distance between two cells; cell (12,12) sits at the container's origin.
	public float roomSize = 60f;

	private MapList maplist;
	private List<MapRoomInfo> cells = new List<MapRoomInfo> ();
	private int targetX = -1;
	private int targetY = -1;

	void Awake () {
		if (GameObject.Find ("DataHolder")) {
			maplist = GameObject.Find ("DataHolder").GetComponent<MapList> ();
			foreach (Map m in maplist.GetCurrentMapList ()) {
				if (m.MapID < 0 || m.MapID > 2) {
					continue;
				}
				GameObject cell = (GameObject)Instantiate (room);
				cell.transform.SetParent (transform);
				cell.transform.localScale = Vector3.one;
				cell.transform.localPosition = new Vector3 ((m.posX - 12) * roomSize, (m.posY - 12) * roomSize, 0);
				cell.SetActive (true);
				cell.GetComponent<MapRoomInfo> ().SetRoom (m.posX, m.posY, m.Completed);
				cells.Add (cell.GetComponent<MapRoomInfo> ());
				if (m.MapID == 1) {
					GameObject mark = (GameObject)Instantiate (bossMark);
					mark.transform.SetParent (bossMark.transform.parent);
					mark.transform.localScale = Vector3.one;
					mark.GetComponent<BossMapMark> ().SetPosition (m.posX, m.posY, cell);
					mark.SetActive (true);
				}
			}
		}
	}

	// A completed room was clicked: it becomes the MOVE target.
	public void SetPosition (int x, int y) {
		targetX = x;
		targetY = y;
	}

	// MOVE: go to the target room and load this scene again in it.
	public void Move () {
		if (targetX >= 0 && targetY >= 0) {
			maplist.TeleportRoom (targetX, targetY);
			SplashSceen.instance.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		}
	}

	// Centres the container on the current room.
	public void Home () {
		Map current = maplist.GetCurrentRoom ();
		transform.localPosition = new Vector3 (-(current.posX - 12) * roomSize * transform.localScale.x, -(current.posY - 12) * roomSize * transform.localScale.x, transform.localPosition.z);
	}

	public void RefreshAllInfo () {
		foreach (MapRoomInfo cell in cells) {
			cell.RefreshInfo ();
		}
	}
}
