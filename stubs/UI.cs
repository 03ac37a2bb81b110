// Stand-in for the Unity engine (UnityEngine.UI: Graphic, Image, Text, Selectable, Button, Slider, Scrollbar): state only, nothing drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
		}
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		// Clamped to [0, 1] as in Unity.
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		string m_Text = "";
		int m_FontSize = 14;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public Animator animator { get { return GetComponent<Animator>(); } }
	}

	/// <summary>
	/// Unity's Button has an onClick event that it invokes when clicked; this stub's Button adds
	/// nothing to Selectable, so it has no onClick and handles no clicks.
	/// </summary>
	public class Button : Selectable
	{
	}

	public class Slider : Selectable
	{
		float m_MaxValue = 1f;
		float m_Value = 0f;

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; m_Value = Mathf.Clamp(m_Value, 0f, m_MaxValue); } }

		// Clamped to [0, maxValue] as in Unity (minValue is left at 0).
		public virtual float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, 0f, m_MaxValue); } }
	}

	public class Scrollbar : Selectable
	{
		float m_Value = 0f;
		float m_Size = 0.2f;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
	}
}
