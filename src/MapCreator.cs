/*
 * Builds the playable room in the Unity scene from the room record held by a MapList on the
 * DataHolder object. GenerateMap reads that record once into currentRoom, then picks a builder by
 * MapID and, for ordinary rooms, by MType.Size. Each builder switches on a prefab base that
 * already sits in the scene, then instantiates prefabs at fixed coordinates chosen by the integer
 * position codes in the record. The candlestick is spawned before anything else and kept in
 * currentCandleStick, so other code can fetch it through GetCandleStick or remove it through
 * ChangeToFinalMap. Tombstones, traps, barriers and enemies are placed only while the room is not
 * marked Completed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapCreator : MonoBehaviour {
    /// <summary>
    /// Stays null until a builder or CreateFirtRoomCandlestick assigns it. CreateBossMap leaves it
    /// unchanged, so after a boss room it still holds whatever an earlier call stored.
    /// </summary>
    private GameObject currentCandleStick;

    /// <summary>
    /// Room record fetched by GenerateMap. Every builder except CreateFirtRoomCandlestick reads its
    /// fields, so the builders must run only after GenerateMap has set it.
    /// </summary>
    private Map currentRoom;

	/// <summary>
	/// These scene objects are switched on by the matching builder, not instantiated. None of them
	/// is switched off in this class except firstRoom, in ChangeToFinalMap.
	/// </summary>
	public GameObject smallMapBase;
	public GameObject midiumMapBase;
	public GameObject bigMapBase;
	public GameObject bossMapBase;
	/// <summary>
	/// Activated only by ChangeToFinalMap, never by GenerateMap.
	/// </summary>
	public GameObject finalMap;

	public GameObject Wall;
	/// <summary>
	/// Prefab cloned by the barrier switches. Depending on the spot, it is placed with a Y rotation
	/// of 0 or 90 degrees.
	/// </summary>
	public GameObject Barrier;
	
	public GameObject firstRoom;
	public GameObject candlestick;
    /// <summary>
    /// Clones of this prefab must carry a TombstoneController, because the builders write foeType
    /// and tombType on it right after instantiating.
    /// </summary>
    public GameObject tombstone;
	/// <summary>
	/// Trap prefabs are chosen by a trap's Type: 0 gives arrowTrap, 1 fireTrap and 2 iceTrap. Any
	/// other Type places nothing.
	/// </summary>
	public GameObject arrowTrap;
    public GameObject fireTrap;
    public GameObject iceTrap;

    /// <summary>
    /// Reused handle to the most recently spawned tombstone. It is needed only long enough to set
    /// that clone's controller fields.
    /// </summary>
    private GameObject tempStone;


    /// <summary>
    /// Returns the candlestick from the most recent spawn. After ChangeToFinalMap, the field still
    /// refers to the object passed to Destroy.
    /// </summary>
    public GameObject GetCandleStick() {
        return currentCandleStick;
    }

	public void GenerateMap() {
        // Requires a scene object named DataHolder with a MapList component. GameObject.Find
        // returns null when no such object exists, and the chained GetComponent call then throws.
        currentRoom = GameObject.Find("DataHolder").GetComponent<MapList>().GetCurrentRoom();
        // MapID 0 is an ordinary room built by Size (0 small, 1 medium, 2 big), 1 is the boss room
        // and 2 is the first room. Any other MapID or Size value builds nothing and leaves
        // currentCandleStick as it was.
        if (currentRoom.MapID == 0) {
            if (currentRoom.MType.Size == 0) {
                // The size builders receive MType.Info, but their barrier switches read the same
                // list through currentRoom.MType.Info.
                CreateSmallMap(currentRoom.MType.Info);
            }
            else if (currentRoom.MType.Size == 1) {
                CreateMidiumMap(currentRoom.MType.Info);
            }
            else if (currentRoom.MType.Size == 2) {
                CreateBigMap(currentRoom.MType.Info);
            }
        }
        else if (currentRoom.MapID == 1) {
            CreateBossMap();
        }
        else if (currentRoom.MapID == 2) {
            CreateFirstMap();
        }       
	}

	/// <summary>
	/// Swaps the first room's scene object for the final map and removes the candlestick. The field
	/// keeps its reference, so it is not cleared for later calls.
	/// </summary>
	public void ChangeToFinalMap(){
		firstRoom.SetActive (false);
		finalMap.SetActive (true);

        Destroy(currentCandleStick);
	}

    /// <summary>
    /// Only activates the boss base. No candlestick, tombstones, traps or enemies are spawned here,
    /// whatever Completed says.
    /// </summary>
    void CreateBossMap() {
        bossMapBase.SetActive(true);
    }

    /// <summary>
    /// Always uses the fixed point (2, 0, 2) with a 45 degree turn. It overwrites
    /// currentCandleStick without destroying any candlestick stored there before.
    /// </summary>
    public void CreateFirtRoomCandlestick() {
        // Generate Candlestick to gate to next level
        currentCandleStick = (GameObject)Instantiate(candlestick,
                                                new Vector3(2.0f, 0.0f, 2.0f), Quaternion.Euler(0, 45, 0));
    }

    /// <summary>
    /// An uncompleted first room gets four fixed tombstones and no candlestick. A completed one
    /// gets only the candlestick through CreateFirtRoomCandlestick.
    /// </summary>
    void CreateFirstMap() {
        firstRoom.SetActive(true);
        // The four stones sit 10 units from the centre on each axis. The two on the x axis get
        // foeType 0 and the two on the z axis get foeType 1, all with tombType 0.
        if (!currentRoom.Completed) {

            //generate tombstone RIGHT
            tempStone = (GameObject)Instantiate(tombstone,
                                                    new Vector3(10.0f, 0.0f, 0.0f), Quaternion.Euler(0, 0, 0));
            // By the time these fields are set, Instantiate has already run the clone's Awake and
            // OnEnable, but its Start has not run yet.
            tempStone.GetComponent<TombstoneController>().foeType = 0;
            tempStone.GetComponent<TombstoneController>().tombType = 0;

            //generate tombstone LEFT
            tempStone = (GameObject)Instantiate(tombstone,
                                                    new Vector3(-10.0f, 0.0f, 0.0f), Quaternion.Euler(0, 0, 0));
            tempStone.GetComponent<TombstoneController>().foeType = 0;
            tempStone.GetComponent<TombstoneController>().tombType = 0;

            //generate tombstone UP
            tempStone = (GameObject)Instantiate(tombstone,
                                                    new Vector3(0.0f, 0.0f, 10.0f), Quaternion.Euler(0, 0, 0));
            tempStone.GetComponent<TombstoneController>().foeType = 1;
            tempStone.GetComponent<TombstoneController>().tombType = 0;

            //generate tombstone DOWN
            tempStone = (GameObject)Instantiate(tombstone,
                                                    new Vector3(0.0f, 0.0f, -10.0f), Quaternion.Euler(0, 0, 0));
            tempStone.GetComponent<TombstoneController>().foeType = 1;
            tempStone.GetComponent<TombstoneController>().tombType = 0;
        }
        else if (currentRoom.Completed) {
            CreateFirtRoomCandlestick();
        }

    }

	/// <summary>
	/// Small room: the candlestick comes from 8 codes, tombstones and traps from 12 codes each, one
	/// barrier from Info[0], and ten enemies, the last two placed on a random axis.
	/// </summary>
	void CreateSmallMap(List<int> info){
		smallMapBase.SetActive (true);

        // x and z start at 0, so a CStick.Position outside 0–7 puts the candlestick at the room
        // centre. Codes 0–7 step around the room, alternating between (±8, ±11) and (±11, ±8). For
        // example, code 2 gives (11, 0, -8).
        float x = 0, z = 0;
        // Candle Position
        switch (currentRoom.CStick.Position) {
            case 0:
                x = 8.0f; z = 11.0f;
                break;
            case 1:
                x = 11.0f; z = 8.0f;
                break;
            case 2:
                x = 11.0f; z = -8.0f;
                break;
            case 3:
                x = 8.0f; z = -11.0f;
                break;
            case 4:
                x = -8.0f; z = -11.0f;
                break;
            case 5:
                x = -11.0f; z = -8.0f;
                break;
            case 6:
                x = -11.0f; z = 8.0f;
                break;
            case 7:
                x = -8.0f; z = 11.0f;
                break;
        }
        // The candlestick is spawned before the Completed check, so completed rooms still get one.
        Vector3 temp = new Vector3(x, 0.0f, z);
        // Generate Candlestick to gate to next level
        currentCandleStick = (GameObject)Instantiate(candlestick,
                                                temp, Quaternion.Euler(0, 45, 0));

        if (!currentRoom.Completed) {
            // k and j are shared by the tombstone loop and the trap loop and are never reset. An
            // unmatched Position code therefore reuses the previous object's coordinates, or (0,
            // 0, 0) for the very first object.
            float k = 0, j = 0;

            // TombStone Position
            for (int i = 0; i < currentRoom.TStones.Count; i++) {
                // Codes 0–11 form four groups of three, one per quadrant: code 0 is (5, 5), 1 is
                // (6, 11) and 2 is (11, 6) in the +x +z quadrant. The +x −z, −x −z and −x +z
                // quadrants follow in turn. Nothing stops two stones sharing a code, and such
                // stones overlap.
                switch (currentRoom.TStones[i].Position) {
                    case 0:
                        k = 5.0f; j = 5.0f;
                        break;
                    case 1:
                        k = 6.0f; j = 11.0f;
                        break;
                    case 2:
                        k = 11.0f; j = 6.0f;
                        break;
                    case 3:
                        k = 5.0f; j = -5.0f;
                        break;
                    case 4:
                        k = 6.0f; j = -11.0f;
                        break;
                    case 5:
                        k = 11.0f; j = -6.0f;
                        break;
                    case 6:
                        k = -5.0f; j = -5.0f;
                        break;
                    case 7:
                        k = -6.0f; j = -11.0f;
                        break;
                    case 8:
                        k = -11.0f; j = -6.0f;
                        break;
                    case 9:
                        k = -5.0f; j = 5.0f;
                        break;
                    case 10:
                        k = -11.0f; j = 6.0f;
                        break;
                    case 11:
                        k = -6.0f; j = 11.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                tempStone = (GameObject)Instantiate(tombstone,
                                                        temp1, Quaternion.Euler(0, 0, 0));
                // Each stone takes its foeType and tombType straight from the record entry at the
                // same index.
                tempStone.GetComponent<TombstoneController>().foeType = currentRoom.TStones[i].FoeType;
                tempStone.GetComponent<TombstoneController>().tombType = currentRoom.TStones[i].Type;
            }

            // Trap Position
            for (int i = 0; i < currentRoom.Traps.Count; i++) {
                // Codes 0–7 sit 10 units out along an axis and 3 units to one side. Codes 8–11 are
                // the corners (±11, ±11). For example, code 5 gives (-3, 0, -10).
                switch (currentRoom.Traps[i].Position) {
                    case 0:
                        k = 10.0f; j = 3.0f;
                        break;
                    case 1:
                        k = 3.0f; j = 10.0f;
                        break;
                    case 2:
                        k = 10.0f; j = -3.0f;
                        break;
                    case 3:
                        k = 3.0f; j = -10.0f;
                        break;
                    case 4:
                        k = -10.0f; j = -3.0f;
                        break;
                    case 5:
                        k = -3.0f; j = -10.0f;
                        break;
                    case 6:
                        k = -10.0f; j = 3.0f;
                        break;
                    case 7:
                        k = -3.0f; j = 10.0f;
                        break;
                    case 8:
                        k = 11.0f; j = 11.0f;
                        break;
                    case 9:
                        k = 11.0f; j = -11.0f;
                        break;
                    case 10:
                        k = -11.0f; j = -11.0f;
                        break;
                    case 11:
                        k = -11.0f; j = 11.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                // The position is worked out before the type test, so an entry whose Type is
                // outside 0–2 still updates k and j.
                if (currentRoom.Traps[i].Type == 0) {
                    Instantiate(arrowTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 1) {
                    Instantiate(fireTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 2) {
                    Instantiate(iceTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
            }

            // Reads Info[0], so the record must carry at least one Info entry or the List indexer
            // throws. Codes 0–7 choose one of eight spots: those on the lines z = ±10 are turned
            // 90 degrees about Y, those on x = ±10 are not, and any other code places no barrier.
            switch (currentRoom.MType.Info[0]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(10.0f, 0.0f, 3.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(10.0f, 0.0f, -3.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 2:
                    Instantiate(Barrier,
                        new Vector3(3.0f, 0.0f, -10.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 3:
                    Instantiate(Barrier,
                        new Vector3(-3.0f, 0.0f, -10.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 4:
                    Instantiate(Barrier,
                        new Vector3(-10.0f, 0.0f, -3.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 5:
                    Instantiate(Barrier,
                        new Vector3(-10.0f, 0.0f, 3.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 6:
                    Instantiate(Barrier,
                        new Vector3(-3.0f, 0.0f, 10.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 7:
                    Instantiate(Barrier,
                        new Vector3(3.0f, 0.0f, 10.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Place enemys
            GameObject enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy1");
            // Type 0 and every value outside 1–4 fall back to Enemy1. specialTrait is then written
            // on the loaded asset itself, not on a clone, so every instance cloned from it below
            // carries 6.
            switch (currentRoom.REnemys.Type) {
                case 1:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy2");
                    break;
                case 2:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy3");
                    break;
                case 3:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy4");
                    break;
                case 4:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy5");
                    break;
            }
            // Set into special trait
            enemy.GetComponent<EnemyData>().specialTrait = 6;

            // These paired arrays give eight fixed points, two per quadrant, at (±5, ±8) and (±8,
            // ±5). Index i reads x2[i] together with z2[i], so both arrays must hold at least as
            // many entries as the loop bound of 8.
            int[] x2 = { 5, 8, -5, -8, -5, -8, 5, 8};
            int[] z2 = { 8, 5, 8, 5, -8, -5, -8, -5};
            for (int i = 0; i < 8; i++) {
                Instantiate(enemy,
                new Vector3(x2[i], 0.0f, z2[i]), Quaternion.Euler(0, 0, 0));
            }
            // Random.Range with int arguments excludes the upper bound, so rn is 0 or 1. A 0 adds
            // enemies at (±9, 0, 0) and a 1 adds them at (0, 0, ±9), for ten enemies in all.
            int rn = UnityEngine.Random.Range(0, 2);
            switch (rn) {
                  case 0:
                    Instantiate(enemy,
                    new Vector3(9.0f, 0.0f, 0.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(enemy,
                    new Vector3(-9.0f, 0.0f, 0.0f), Quaternion.Euler(0, 0, 0));
                    break;
                  case 1:
                    Instantiate(enemy,
                    new Vector3(0.0f, 0.0f, 9.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(enemy,
                    new Vector3(0.0f, 0.0f, -9.0f), Quaternion.Euler(0, 0, 0));
                    break;                
            }
        }
    }

    /// <summary>
    /// Medium room: the candlestick comes from 9 codes, tombstones and traps from 16 codes each,
    /// four barriers from Info[0] to Info[3], and 15 enemies at fixed points with no random choice.
    /// </summary>
    void CreateMidiumMap(List<int> info) {
        midiumMapBase.SetActive(true);

        // Codes 0–3 lie on the axes 11 units out, 4–7 on the corners (±11, ±11), and 8 at (-3,
        // -3). An unmatched code leaves the centre.
        float x = 0, z = 0;
        // Candle Position
        switch (currentRoom.CStick.Position) {
            case 0:
                x = 11.0f; z = 0.0f;
                break;
            case 1:
                x = -11.0f; z = 0.0f;
                break;
            case 2:
                x = 0.0f; z = 11.0f;
                break;
            case 3:
                x = 0.0f; z = -11.0f;
                break;
            case 4:
                x = 11.0f; z = 11.0f;
                break;
            case 5:
                x = 11.0f; z = -11.0f;
                break;
            case 6:
                x = -11.0f; z = -11.0f;
                break;
            case 7:
                x = -11.0f; z = 11.0f;
                break;
            case 8:
                x = -3.0f; z = -3.0f;
                break;
        }
        Vector3 temp = new Vector3(x, 0.0f, z);
        // Generate Candlestick to gate to next level
        currentCandleStick = (GameObject)Instantiate(candlestick,
                                                temp, Quaternion.Euler(0, 45, 0));

        // As in the small room, a completed room stops here with only its candlestick.
        if (!currentRoom.Completed) {
            // When a code is unmatched, k and j carry over between passes and from the last
            // tombstone into the first trap.
            float k = 0, j = 0;

            // TombStone Position
            for (int i = 0; i < currentRoom.TStones.Count; i++) {
                // Codes 0–7 form pairs near each corner at (±11, ±9) or (±9, ±11), 8–11 are axis
                // points 13 units out, and 12–15 are four spots within 3 units of the centre. For
                // example, code 13 gives (-1, 0, -3).
                switch (currentRoom.TStones[i].Position) {
                    case 0:
                        k = 11.0f; j = 9.0f;
                        break;
                    case 1:
                        k = 9.0f; j = 11.0f;
                        break;
                    case 2:
                        k = 11.0f; j = -9.0f;
                        break;
                    case 3:
                        k = 9.0f; j = -11.0f;
                        break;
                    case 4:
                        k = -11.0f; j = -9.0f;
                        break;
                    case 5:
                        k = -9.0f; j = -11.0f;
                        break;
                    case 6:
                        k = -11.0f; j = 9.0f;
                        break;
                    case 7:
                        k = -9.0f; j = 11.0f;
                        break;
                    case 8:
                        k = 13.0f; j = 0.0f;
                        break;
                    case 9:
                        k = -13.0f; j = 0.0f;
                        break;
                    case 10:
                        k = 0.0f; j = 13.0f;
                        break;
                    case 11:
                        k = 0.0f; j = -13.0f;
                        break;
                    case 12:
                        k = -3.0f; j = -1.0f;
                        break;
                    case 13:
                        k = -1.0f; j = -3.0f;
                        break;
                    case 14:
                        k = 3.0f; j = 1.0f;
                        break;
                    case 15:
                        k = 1.0f; j = 3.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                tempStone = (GameObject)Instantiate(tombstone,
                                                        temp1, Quaternion.Euler(0, 0, 0));
                tempStone.GetComponent<TombstoneController>().foeType = currentRoom.TStones[i].FoeType;
                tempStone.GetComponent<TombstoneController>().tombType = currentRoom.TStones[i].Type;
            }

            // Trap Position
            for (int i = 0; i < currentRoom.Traps.Count; i++) {
                // Codes 0–7 sit 10 units out along an axis and 4 units to one side, 8–11 lie on
                // (±9, ±9), and 12–15 are near the centre. The inner points differ from the
                // tombstone ones: trap 12 is (3, -1), while tombstone 14 is (3, 1).
                switch (currentRoom.Traps[i].Position) {
                    case 0:
                        k = 10.0f; j = 4.0f;
                        break;
                    case 1:
                        k = 4.0f; j = 10.0f;
                        break;
                    case 2:
                        k = 10.0f; j = -4.0f;
                        break;
                    case 3:
                        k = 4.0f; j = -10.0f;
                        break;
                    case 4:
                        k = -10.0f; j = -4.0f;
                        break;
                    case 5:
                        k = -4.0f; j = -10.0f;
                        break;
                    case 6:
                        k = -10.0f; j = 4.0f;
                        break;
                    case 7:
                        k = -4.0f; j = 10.0f;
                        break;
                    case 8:
                        k = 9.0f; j = 9.0f;
                        break;
                    case 9:
                        k = 9.0f; j = -9.0f;
                        break;
                    case 10:
                        k = -9.0f; j = -9.0f;
                        break;
                    case 11:
                        k = -9.0f; j = 9.0f;
                        break;
                    case 12:
                        k = 3.0f; j = -1.0f;
                        break;
                    case 13:
                        k = 1.0f; j = -3.0f;
                        break;
                    case 14:
                        k = -1.0f; j = 3.0f;
                        break;
                    case 15:
                        k = -3.0f; j = 1.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                if (currentRoom.Traps[i].Type == 0) {
                    Instantiate(arrowTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 1) {
                    Instantiate(fireTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 2) {
                    Instantiate(iceTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
            }

            // Info[0] to Info[3] each pick one barrier per quadrant, in the order +x+z, +x−z,
            // −x−z, −x+z. Value 0 places it at x = ±10 with no turn, 1 places it at z = ±10 turned
            // 90 degrees, and any other value leaves that quadrant without one. Info must hold at
            // least four entries.
            switch (currentRoom.MType.Info[0]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(10.0f, 0.0f, 7.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(7.0f, 0.0f, 10.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Second quadrant (+x, −z) of the same scheme.
            switch (currentRoom.MType.Info[1]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(10.0f, 0.0f, -7.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(7.0f, 0.0f, -10.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Third quadrant (−x, −z).
            switch (currentRoom.MType.Info[2]) {
                case 0:
                    Instantiate(Barrier, 
                        new Vector3(-10.0f, 0.0f, -7.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(-7.0f, 0.0f, -10.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Fourth quadrant (−x, +z).
            switch (currentRoom.MType.Info[3]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(-10.0f, 0.0f, 7.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(-7.0f, 0.0f, 10.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Same enemy choice as the small room: unmatched types use Enemy1, and specialTrait 6
            // is written on the loaded asset before cloning.
            GameObject enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy1");
            switch (currentRoom.REnemys.Type) {
                case 1:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy2");
                    break;
                case 2:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy3");
                    break;
                case 3:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy4");
                    break;
                case 4:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy5");
                    break;
            }
            // Set into special trait
            enemy.GetComponent<EnemyData>().specialTrait = 6;

            // Fifteen fixed points: pairs beside each axis 12 units out, such as (12, 1) and (12,
            // -1); the corners (±12, ±12); and (-3, 3), (-3, -3) and (3, -3). Both arrays must
            // hold at least 15 entries.
            int[] x2 = { 12, 12, 1, -1, -12, -12, 1, -1, 12, -12, -12, 12, -3, -3, 3};
            int[] z2 = { 1, -1, -12, -12, 1, -1, 12, 12, 12, 12, -12, -12, 3, -3, -3 };
            for (int i = 0; i < 15; i++) {
                Instantiate(enemy,
                new Vector3(x2[i], 0.0f, z2[i]), Quaternion.Euler(0, 0, 0));
            }
        }
    }

    /// <summary>
    /// Big room: the candlestick comes from 12 codes, tombstones and traps from 20 codes each,
    /// barriers from Info[0] to Info[2], and 20 fixed enemies.
    /// </summary>
    void CreateBigMap(List<int> info) {
        bigMapBase.SetActive(true);

        // Codes 0–3 are the points (±3, ±3) around the centre. Codes 4–11 come in pairs 19 units
        // out along each axis, 3 units to either side; for example, code 6 is (19, 0, 3). An
        // unmatched code leaves the centre.
        float x = 0, z = 0;
        // Candle Position
        switch (currentRoom.CStick.Position) {
            case 0:
                x = 3.0f; z = 3.0f;
                break;
            case 1:
                x = 3.0f; z = -3.0f;
                break;
            case 2:
                x = -3.0f; z = -3.0f;
                break;
            case 3:
                x = -3.0f; z = 3.0f;
                break;
            case 4:
                x = -3.0f; z = 19.0f;
                break;
            case 5:
                x = 3.0f; z = 19.0f;
                break;
            case 6:
                x = 19.0f; z = 3.0f;
                break;
            case 7:
                x = 19.0f; z = -3.0f;
                break;
            case 8:
                x = 3.0f; z = -19.0f;
                break;
            case 9:
                x = -3.0f; z = -19.0f;
                break;
            case 10:
                x = -19.0f; z = -3.0f;
                break;
            case 11:
                x = -19.0f; z = 3.0f;
                break;
        }
        Vector3 temp = new Vector3(x, 0.0f, z);
        // Generate Candlestick to gate to next level
        currentCandleStick = (GameObject)Instantiate(candlestick,
                                                temp, Quaternion.Euler(0, 45, 0));

        if (!currentRoom.Completed) {
            // k and j again persist across both loops when a code is unmatched.
            float k = 0, j = 0;

            // TombStone Position
            for (int i = 0; i < currentRoom.TStones.Count; i++) {
                // Codes 0–11 are triples 16 to 19 units out along each axis; for example, 0–2 are
                // (3, 16), (-3, 16) and (0, 19). Codes 12–15 sit near the diagonals around (±11,
                // ±12), and 16–19 are (±5, ±5).
                switch (currentRoom.TStones[i].Position) {
                    case 0:
                        k = 3.0f; j = 16.0f;
                        break;
                    case 1:
                        k = -3.0f; j = 16.0f;
                        break;
                    case 2:
                        k = 0.0f; j = 19.0f;
                        break;
                    case 3:
                        k = 16.0f; j = 3.0f;
                        break;
                    case 4:
                        k = 16.0f; j = -3.0f;
                        break;
                    case 5:
                        k = 19.0f; j = 0.0f;
                        break;
                    case 6:
                        k = 3.0f; j = -16.0f;
                        break;
                    case 7:
                        k = -3.0f; j = -16.0f;
                        break;
                    case 8:
                        k = 0.0f; j = -19.0f;
                        break;
                    case 9:
                        k = -16.0f; j = -3.0f;
                        break;
                    case 10:
                        k = -16.0f; j = 3.0f;
                        break;
                    case 11:
                        k = -19.0f; j = 0.0f;
                        break;
                    case 12:
                        k = -11.0f; j = 12.0f;
                        break;
                    case 13:
                        k = 12.0f; j = 11.0f;
                        break;
                    case 14:
                        k = 11.0f; j = -12.0f;
                        break;
                    case 15:
                        k = -12.0f; j = -11.0f;
                        break;
                    case 16:
                        k = 5.0f; j = 5.0f;
                        break;
                    case 17:
                        k = 5.0f; j = -5.0f;
                        break;
                    case 18:
                        k = -5.0f; j = -5.0f;
                        break;
                    case 19:
                        k = -5.0f; j = 5.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                tempStone = (GameObject)Instantiate(tombstone,
                                                        temp1, Quaternion.Euler(0, 0, 0));
                tempStone.GetComponent<TombstoneController>().foeType = currentRoom.TStones[i].FoeType;
                tempStone.GetComponent<TombstoneController>().tombType = currentRoom.TStones[i].Type;
            }

            // Trap Position
            for (int i = 0; i < currentRoom.Traps.Count; i++) {
                // Codes 0–3 are axis points 13 units out, 4–11 are pairs around (±6, ±12) and
                // (±12, ±6), and 12–15 are axis points 4 units out. Codes 16–19 are (9, 4), (4,
                // -9), (-9, -4) and (-4, 9), each a quarter turn of the one before.
                switch (currentRoom.Traps[i].Position) {
                    case 0:
                        k = 13.0f; j = 0.0f;
                        break;
                    case 1:
                        k = -13.0f; j = 0.0f;
                        break;
                    case 2:
                        k = 0.0f; j = -13.0f;
                        break;
                    case 3:
                        k = 0.0f; j = 13.0f;
                        break;
                    case 4:
                        k = 6.0f; j = 12.0f;
                        break;
                    case 5:
                        k = 12.0f; j = 6.0f;
                        break;
                    case 6:
                        k = 6.0f; j = -12.0f;
                        break;
                    case 7:
                        k = 12.0f; j = -6.0f;
                        break;
                    case 8:
                        k = -6.0f; j = -12.0f;
                        break;
                    case 9:
                        k = -12.0f; j = -6.0f;
                        break;
                    case 10:
                        k = -6.0f; j = 12.0f;
                        break;
                    case 11:
                        k = -12.0f; j = 6.0f;
                        break;
                    case 12:
                        k = 4.0f; j = 0.0f;
                        break;
                    case 13:
                        k = -4.0f; j = 0.0f;
                        break;
                    case 14:
                        k = 0.0f; j = 4.0f;
                        break;
                    case 15:
                        k = 0.0f; j = -4.0f;
                        break;
                    case 16:
                        k = 9.0f; j = 4.0f;
                        break;
                    case 17:
                        k = 4.0f; j = -9.0f;
                        break;
                    case 18:
                        k = -9.0f; j = -4.0f;
                        break;
                    case 19:
                        k = -4.0f; j = 9.0f;
                        break;
                }
                Vector3 temp1 = new Vector3(k, 0.0f, j);
                if (currentRoom.Traps[i].Type == 0) {
                    Instantiate(arrowTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 1) {
                    Instantiate(fireTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
                else if (currentRoom.Traps[i].Type == 2) {
                    Instantiate(iceTrap,
                        temp1, Quaternion.Euler(0, 0, 0));
                }
            }

            // Info[0] places one barrier 4 units from the centre: 0 at (4, -1), 1 at (-1, -4), 2
            // at (-4, -1) and 3 at (-1, 4), with codes 1 and 3 turned 90 degrees. Info needs at
            // least three entries for this builder.
            switch (currentRoom.MType.Info[0]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(4.0f, 0.0f, -1.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(-1.0f, 0.0f, -4.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 2:
                    Instantiate(Barrier,
                        new Vector3(-4.0f, 0.0f, -1.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 3:
                    Instantiate(Barrier,
                        new Vector3(-1.0f, 0.0f, 4.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Info[1] places three of the four barriers (-4, 7), (-7, -4), (4, -7) and (7, 4), and
            // its value picks the one left out. Value 0 drops (7, 4), 1 drops (4, -7), 2 drops
            // (-7, -4) and 3 drops (-4, 7). Any other value places none.
            switch (currentRoom.MType.Info[1]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(-4.0f, 0.0f, 7.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Barrier,
                        new Vector3(-7.0f, 0.0f, -4.0f), Quaternion.Euler(0, 90, 0));
                    Instantiate(Barrier,
                        new Vector3(4.0f, 0.0f, -7.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(-4.0f, 0.0f, 7.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Barrier,
                        new Vector3(-7.0f, 0.0f, -4.0f), Quaternion.Euler(0, 90, 0));
                    Instantiate(Barrier,
                        new Vector3(7.0f, 0.0f, 4.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 2:
                    Instantiate(Barrier,
                        new Vector3(-4.0f, 0.0f, 7.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Barrier,
                        new Vector3(4.0f, 0.0f, -7.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Barrier,
                        new Vector3(7.0f, 0.0f, 4.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 3:
                    Instantiate(Barrier,
                        new Vector3(-7.0f, 0.0f, -4.0f), Quaternion.Euler(0, 90, 0));
                    Instantiate(Barrier,
                        new Vector3(4.0f, 0.0f, -7.0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Barrier,
                        new Vector3(7.0f, 0.0f, 4.0f), Quaternion.Euler(0, 90, 0));
                    break;
            }

            // Info[2] puts one barrier at one of eight spots 9 and 12 units out. Spots with |z| =
            // 12 are turned 90 degrees, and those with |x| = 12 are not.
            switch (currentRoom.MType.Info[2]) {
                case 0:
                    Instantiate(Barrier,
                        new Vector3(9.0f, 0.0f, 12.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 1:
                    Instantiate(Barrier,
                        new Vector3(12.0f, 0.0f, 9.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 2:
                    Instantiate(Barrier,
                        new Vector3(9.0f, 0.0f, -12.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 3:
                    Instantiate(Barrier,
                        new Vector3(12.0f, 0.0f, -9.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 4:
                    Instantiate(Barrier,
                        new Vector3(-9.0f, 0.0f, -12.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 5:
                    Instantiate(Barrier,
                        new Vector3(-12.0f, 0.0f, -9.0f), Quaternion.Euler(0, 0, 0));
                    break;
                case 6:
                    Instantiate(Barrier,
                        new Vector3(-9.0f, 0.0f, 12.0f), Quaternion.Euler(0, 90, 0));
                    break;
                case 7:
                    Instantiate(Barrier,
                        new Vector3(-12.0f, 0.0f, 9.0f), Quaternion.Euler(0, 0, 0));
                    break;
            }

            // Enemy prefab choice and the specialTrait write match the other two sizes.
            GameObject enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy1");
            switch (currentRoom.REnemys.Type) {
                case 1:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy2");
                    break;
                case 2:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy3");
                    break;
                case 3:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy4");
                    break;
                case 4:
                    enemy = Resources.Load<GameObject>("Prefeb/Object/Enemy5");
                    break;
            }
            // Set into special trait
            enemy.GetComponent<EnemyData>().specialTrait = 6;

            // Twenty fixed points: four near the diagonals, the four points (±4, ±4), and three
            // per arm, such as (19, 3), (19, -3) and (13, -3) on the +x arm. Both arrays must hold
            // at least 20 entries.
            int[] x2 = { 12, -11, -12, 11, 4, -4, -4, 4, 19, 19, 13, 3, -3, -3, -19, -19, -13, -3, 3, 3};
            int[] z2 = { 11, 12, -11, -12, 4, 4, -4, -4, 3, -3, -3, -19, -19, -13, -3, 3, 3, 19, 19, 13};
            for (int i = 0; i < 20; i++) {
                Instantiate(enemy,
                new Vector3(x2[i], 0.0f, z2[i]), Quaternion.Euler(0, 0, 0));
            }
        }
    }

    /// <summary>
    /// Spawns one enemy of foeType 0–4 at pos flattened to y = 0, loading Enemy1 to Enemy5 from
    /// Resources on each call. Types 1 and 2 face 90 degrees about Y and the rest face 0. Any other
    /// foeType spawns nothing. Unlike the builders, this method does not set specialTrait.
    /// </summary>
    void Spawn(Vector3 pos, int foeType) {
        switch(foeType) {
            case 0:
                Instantiate(Resources.Load<GameObject>("Prefeb/Object/Enemy1"),
                    new Vector3(pos.x, 0.0f, pos.z), Quaternion.Euler(0, 0, 0));
                break;
            case 1:
                Instantiate(Resources.Load<GameObject>("Prefeb/Object/Enemy2"),
                    new Vector3(pos.x, 0.0f, pos.z), Quaternion.Euler(0, 90, 0));
                break;
            case 2:
                Instantiate(Resources.Load<GameObject>("Prefeb/Object/Enemy3"),
                    new Vector3(pos.x, 0.0f, pos.z), Quaternion.Euler(0, 90, 0));
                break;
            case 3:
                Instantiate(Resources.Load<GameObject>("Prefeb/Object/Enemy4"),
                    new Vector3(pos.x, 0.0f, pos.z), Quaternion.Euler(0, 0, 0));
                break;
            case 4:
                Instantiate(Resources.Load<GameObject>("Prefeb/Object/Enemy5"),
                    new Vector3(pos.x, 0.0f, pos.z), Quaternion.Euler(0, 0, 0));
                break;
        }
    }
}
