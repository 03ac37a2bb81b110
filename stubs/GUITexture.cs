// Stand-in for the Unity engine (UnityEngine.GUIElement, GUITexture): legacy screen-space textures, hit-tested against their screen rect.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset { get; set; }

		// The texture sits centred on the transform's viewport position, sized by its scale times the
		// screen, offset and grown by pixelInset.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			Rect inset = pixelInset;
			float w = s.x * Screen.width;
			float h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2f + inset.x, p.y * Screen.height - h / 2f + inset.y, w + inset.width, h + inset.height);
		}
	}
}
