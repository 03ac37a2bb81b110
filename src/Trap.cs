/// <summary>
/// A trap of a room: its spot and kind (0 arrow, 1 fire, 2 ice).
/// </summary>
[System.Serializable]
public class Trap {
	public int Position;
	public int Type;

	public Trap (int position, int type) {
		Position = position;
		Type = type;
	}
}
