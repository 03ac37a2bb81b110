using System.Collections.Generic;

/// <summary>
/// One cell of the dungeon grid. MapID 0 is a regular room, 1 a boss room, 2 the first room; any
/// other MapID (-1) is an empty cell with no room.
/// </summary>
[System.Serializable]
public class Map {
	public int posX;
	public int posY;
	public int MapID;
	public bool Completed;
	public MapType MType;
	public CandleStick CStick;
	public List<TombStone> TStones;
	public List<Trap> Traps;
	public RoomEnemy REnemys;

	public Map (int x, int y) {
		posX = x;
		posY = y;
		MapID = -1;
	}
}
