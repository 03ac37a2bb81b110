// Stand-in for the Unity engine (UnityEngine.Time): simulated time; each frame advances Host.FrameTime times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal const double Epsilon = 1e-5;  // tolerance when a wait or invoke is due

		internal static double now;    // scaled seconds
		internal static double real;   // unscaled seconds
		internal static int frame;
		internal static bool inFixedStep;
		static float m_DeltaTime = Host.FrameTime;
		static float m_FixedDeltaTime = 0.02f;
		static float m_TimeScale = 1f;

		public static float time { get { return (float)now; } }

		// In FixedUpdate, fixedDeltaTime, as in Unity.
		public static float deltaTime { get { return inFixedStep ? m_FixedDeltaTime : m_DeltaTime; } }

		public static float fixedDeltaTime { get { return m_FixedDeltaTime; } set { m_FixedDeltaTime = value; } }
		public static float timeScale { get { return m_TimeScale; } set { m_TimeScale = value; } }
		public static float realtimeSinceStartup { get { return (float)real; } }

		internal static void Advance()
		{
			double step = (double)(decimal)Host.FrameTime;  // exactly 0.02
			frame++;
			real += step;
			now += step * m_TimeScale;
			m_DeltaTime = Host.FrameTime * m_TimeScale;
		}

		internal static void Reset()
		{
			now = 0;
			real = 0;
			frame = 0;
			inFixedStep = false;
			m_DeltaTime = Host.FrameTime;
			m_FixedDeltaTime = 0.02f;
			m_TimeScale = 1f;
		}
	}
}
