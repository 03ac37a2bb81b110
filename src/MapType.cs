using System.Collections.Generic;

/// <summary>
/// Room size (0 small, 1 medium, 2 big) and the barrier choices MapCreator reads from Info.
/// </summary>
[System.Serializable]
public class MapType {
	public int Size;
	public List<int> Info;

	public MapType (int size) {
		Size = size;
		Info = new List<int> ();
	}
}
