using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The dungeon of the current save slot, on DataHolder: the grid, the current room and the grid
/// step it was entered by, the seals won from the bosses and the story flags. Each slot is kept in
/// mapinfo{n}.dat under persistentDataPath.
/// </summary>
public class MapList : MonoBehaviour {
	const int regularRooms = 40;
	static readonly int[] stepX = { 0, 1, 0, -1 };
	static readonly int[] stepY = { 1, 0, -1, 0 };

	static MapList instance;

	int currentSlot;
	SavedMapInfo mapInfo;
	int dirX;
	int dirY;

	void Awake () {
		// DataHolder lives through every scene. Scene 0 makes another one each time it loads
		// again: that copy is renamed at once, so a Find("DataHolder") in this frame still gets the
		// kept one, and then destroyed.
		if (instance != null && instance != this) {
			gameObject.name = "DataHolder(Duplicate)";
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public Map GetCurrentRoom () {
		return mapInfo.map [mapInfo.posX, mapInfo.posY];
	}

	public Map[,] GetCurrentMapList () {
		// A challenge run from the title loads no slot: an empty grid.
		return mapInfo == null ? new Map[0, 0] : mapInfo.map;
	}

	public void SetCurrentRoom (int x, int y) {
		// A gate trigger can fire again before the scene reloads; the room it already entered
		// keeps the step it was entered by.
		if (x == mapInfo.posX && y == mapInfo.posY) {
			return;
		}
		dirX = x - mapInfo.posX;
		dirY = y - mapInfo.posY;
		mapInfo.posX = x;
		mapInfo.posY = y;
	}

	// A move that is not through a gate (the map's MOVE button): no entry direction.
	public void TeleportRoom (int x, int y) {
		mapInfo.posX = x;
		mapInfo.posY = y;
		dirX = 0;
		dirY = 0;
	}

	public Vector2 GetDirection () {
		return new Vector2 (dirX, dirY);
	}

	public int GetCompletedMap () {
		int count = 0;
		foreach (Map room in mapInfo.map) {
			if (room.Completed) {
				count++;
			}
		}
		return count;
	}

	public int GetBossKilled () {
		int count = 0;
		foreach (int s in mapInfo.seal) {
			if (s == 1) {
				count++;
			}
		}
		return count;
	}

	// Boss type i unlocks seal i.
	public void KillBoss (int type) {
		mapInfo.seal [type] = 1;
	}

	public int[] GetSeal () {
		return mapInfo.seal;
	}

	// The story flags are saved at once: the ending goes to the title, and a death in the last
	// room reloads the slot.
	public bool IsCleared () {
		return mapInfo.cleared;
	}

	public void GameClear () {
		mapInfo.cleared = true;
		SaveMapInfo ();
	}

	public bool IsLastGateOpened () {
		return mapInfo.lastGateOpened;
	}

	public void LastGateOpened () {
		mapInfo.lastGateOpened = true;
		SaveMapInfo ();
	}

	public bool IsLastRoomEntered () {
		return mapInfo.lastRoomEntered;
	}

	public void LastRoomEntered () {
		mapInfo.lastRoomEntered = true;
		SaveMapInfo ();
	}

	public void CreatMapList (int slot) {
		currentSlot = slot;
		mapInfo = new SavedMapInfo ();
		while (!CreateRooms (mapInfo.map)) {
			mapInfo = new SavedMapInfo ();
		}
		dirX = 0;
		dirY = 0;
		SaveMapInfo ();
	}

	public void SetSlot (int slot) {
		currentSlot = slot;
		mapInfo = LoadMapInfo (slot);
		dirX = 0;
		dirY = 0;
	}

	public void DeleteMapInfo (int slot) {
		if (File.Exists (MapPath (slot))) {
			File.Delete (MapPath (slot));
		}
	}

	public bool GetSlot1 () {
		return File.Exists (MapPath (1));
	}

	public bool GetSlot2 () {
		return File.Exists (MapPath (2));
	}

	public bool GetSlot3 () {
		return File.Exists (MapPath (3));
	}

	// A failed mission: back to the slot as last saved.
	public void ResetSlot () {
		SetSlot (currentSlot);
	}

	public void SkipFirstRoom () {
		mapInfo.map [12, 12].Completed = true;
		SaveMapInfo ();
	}

	public void SaveMapInfo () {
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (MapPath (currentSlot));
		bf.Serialize (file, mapInfo);
		file.Close ();
	}

	SavedMapInfo LoadMapInfo (int slot) {
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Open (MapPath (slot), FileMode.Open);
		SavedMapInfo data = (SavedMapInfo)bf.Deserialize (file);
		file.Close ();
		return data;
	}

	string MapPath (int slot) {
		return Path.Combine (Application.persistentDataPath, "mapinfo" + slot + ".dat");
	}

	// The first room at the centre, regular rooms grown from it one neighbour at a time, then one
	// boss room per type, each a dead end beside a regular room. Rooms stay off the grid's edge,
	// because the map cells read all four neighbours. False when no dead end is left for a boss.
	bool CreateRooms (Map[,] map) {
		Map first = map [12, 12];
		first.MapID = 2;
		first.MType = new MapType (0);
		first.TStones = new List<TombStone> ();
		first.TStones.Add (new TombStone (0, 0, 0));
		first.TStones.Add (new TombStone (1, 0, 0));
		first.TStones.Add (new TombStone (2, 1, 0));
		first.TStones.Add (new TombStone (3, 1, 0));

		List<Map> rooms = new List<Map> ();
		rooms.Add (first);
		while (rooms.Count <= regularRooms) {
			Map from = rooms [Random.Range (0, rooms.Count)];
			int d = Random.Range (0, 4);
			Map cell = map [from.posX + stepX [d], from.posY + stepY [d]];
			if (cell.MapID == -1 && !OnEdge (map, cell)) {
				CreateRegularRoom (cell);
				rooms.Add (cell);
			}
		}

		for (int type = 0; type < 5; type++) {
			List<Map> ends = new List<Map> ();
			foreach (Map cell in map) {
				if (cell.MapID == -1 && !OnEdge (map, cell) && RoomsBeside (map, cell, false) == 1 && RoomsBeside (map, cell, true) == 1) {
					ends.Add (cell);
				}
			}
			if (ends.Count == 0) {
				return false;
			}
			Map boss = ends [Random.Range (0, ends.Count)];
			boss.MapID = 1;
			boss.MType = new MapType (1);
			boss.REnemys = new RoomEnemy (type);
		}
		return true;
	}

	// Values inside the ranges MapCreator's switches take for each size.
	void CreateRegularRoom (Map room) {
		int size = Random.Range (0, 3);
		room.MapID = 0;
		room.MType = new MapType (size);
		if (size == 0) {
			room.MType.Info.Add (Random.Range (0, 8));
		} else if (size == 1) {
			for (int i = 0; i < 4; i++) {
				room.MType.Info.Add (Random.Range (0, 2));
			}
		} else {
			room.MType.Info.Add (Random.Range (0, 4));
			room.MType.Info.Add (Random.Range (0, 4));
			room.MType.Info.Add (Random.Range (0, 8));
		}
		room.CStick = new CandleStick (Random.Range (0, new int[] { 8, 9, 12 } [size]));
		int spots = new int[] { 12, 16, 20 } [size];

		List<int> stones = Spots (spots);
		room.TStones = new List<TombStone> ();
		int count = Random.Range (2, 5) + size;
		for (int i = 0; i < count; i++) {
			room.TStones.Add (new TombStone (stones [i], Random.Range (0, 5), Random.Range (0, 6)));
		}

		List<int> traps = Spots (spots);
		room.Traps = new List<Trap> ();
		count = Random.Range (0, 3) + size;
		for (int i = 0; i < count; i++) {
			room.Traps.Add (new Trap (traps [i], Random.Range (0, 3)));
		}

		room.REnemys = new RoomEnemy (Random.Range (0, 5));
	}

	// 0 to count-1 in random order, so the first few are distinct spots.
	List<int> Spots (int count) {
		List<int> spots = new List<int> ();
		for (int i = 0; i < count; i++) {
			spots.Add (i);
		}
		spots.Shuffle ();
		return spots;
	}

	bool OnEdge (Map[,] map, Map cell) {
		return cell.posX == 0 || cell.posY == 0 || cell.posX == map.GetLength (0) - 1 || cell.posY == map.GetLength (1) - 1;
	}

	int RoomsBeside (Map[,] map, Map cell, bool regularOnly) {
		int count = 0;
		for (int d = 0; d < 4; d++) {
			int id = map [cell.posX + stepX [d], cell.posY + stepY [d]].MapID;
			if (id == 0 || (!regularOnly && (id == 1 || id == 2))) {
				count++;
			}
		}
		return count;
	}
}
