/// <summary>
/// The elite enemy type of a regular room, or the boss type (0-4) of a boss room.
/// </summary>
[System.Serializable]
public class RoomEnemy {
	public int Type;

	public RoomEnemy (int type) {
		Type = type;
	}
}
