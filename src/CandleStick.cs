/// <summary>
/// The candlestick spot of a room.
/// </summary>
[System.Serializable]
public class CandleStick {
	public int Position;

	public CandleStick (int position) {
		Position = position;
	}
}
