// Stand-in for the Unity engine (UnityEngine.AudioClip, Sprite, Font, Material): blank assets; no sound, image or glyph data.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// A blank clip lasts this many seconds unless the host sets its length.
		public const float BlankLength = 1f;

		float m_Length = BlankLength;

		public float length { get { return m_Length; } set { m_Length = value; } }
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
	}
}
