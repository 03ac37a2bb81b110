// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): a part of a GameObject; a Behaviour can be enabled.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool awoken;      // Awake sent
		internal bool enableSent;  // OnEnable sent and no OnDisable since
		internal bool started;     // Start sent
		internal FrameMethods frameMethods;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		internal override string GetName() { return m_GameObject.name; }
		internal override void SetName(string value) { m_GameObject.name = value; }

		// Whether the component counts as enabled for OnEnable/OnDisable and the frame messages.
		internal virtual bool IsEnabled { get { return true; } }

		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Toggling sends OnEnable/OnDisable when the object is active.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null) Engine.Refresh(this);
			}
		}

		internal override bool IsEnabled { get { return m_Enabled; } }
	}
}
