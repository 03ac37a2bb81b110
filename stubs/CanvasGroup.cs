// Stand-in for the Unity engine (UnityEngine.CanvasGroup): keeps whether the group blocks raycasts.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		bool m_BlocksRaycasts = true;

		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}
