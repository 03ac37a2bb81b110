/// <summary>
/// What MapList writes to mapinfo{n}.dat: the grid of a save slot, the current room, the seals
/// won from the bosses and the story flags.
/// </summary>
[System.Serializable]
public class SavedMapInfo {
	public Map[,] map;
	public int posX;
	public int posY;
	public int[] seal;
	public bool cleared;
	public bool lastGateOpened;
	public bool lastRoomEntered;

	public SavedMapInfo () {
		map = new Map[25, 25];
		for (int x = 0; x < 25; x++) {
			for (int y = 0; y < 25; y++) {
				map [x, y] = new Map (x, y);
			}
		}
		posX = 12;
		posY = 12;
		seal = new int[5];
	}
}
