// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase): pointer, touch and tilt input as the host sets it.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];

		// The setters are the host's: it sets what the device would report.
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
			set { current = value ?? new Touch[0]; }
		}

		public static int touchCount { get { return current.Length; } }
	}
}
