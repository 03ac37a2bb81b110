// Stand-in for the Unity engine (UnityEngine.Renderer, SpriteRenderer): keeps material, sprite, colour and enabled; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		Color m_Color = Color.white;

		public Sprite sprite { get; set; }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
