/// <summary>
/// A tombstone of a room: its spot, the foe it summons (0-4) and its kind (0 plain, 1-5 essence).
/// </summary>
[System.Serializable]
public class TombStone {
	public int Position;
	public int FoeType;
	public int Type;

	public TombStone (int position, int foeType, int type) {
		Position = position;
		FoeType = foeType;
		Type = type;
	}
}
