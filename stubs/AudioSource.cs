// Stand-in for the Unity engine (UnityEngine.AudioSource): keeps volume, pitch, clip, loop and play state; makes no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float m_Volume = 1f;
		float m_Pitch = 1f;
		bool m_Playing;
		float m_StartTime;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		// A looping source plays until stopped; otherwise the clip ends after its length (at this
		// pitch) in unscaled time, as audio is not slowed by Time.timeScale.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing) return false;
				if (loop) return true;
				float length = clip != null ? clip.length : AudioClip.BlankLength;
				float speed = Mathf.Abs(m_Pitch);
				if (speed > 0f && Time.realtimeSinceStartup - m_StartTime >= length / speed) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.realtimeSinceStartup;
		}

		public void Stop() { m_Playing = false; }
	}
}
