// Stand-in for the Unity engine (UnityEngine.ParticleSystem): keeps start colour, emission rate and play state; draws nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant) { this.constant = constant; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		// As in Unity, a handle on the system: setting rate on a copy sets the system's rate.
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve rate { get { return system.m_Rate; } set { system.m_Rate = value; } }
		}

		MinMaxCurve m_Rate = new MinMaxCurve(10f);
		Color m_StartColor = Color.white;
		bool m_Playing;

		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}
}
