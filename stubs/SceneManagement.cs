// Stand-in for the Unity engine (UnityEngine.SceneManagement, AsyncOperation): scene loads by build index at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly int m_Index;

		internal Scene(int index) { m_Index = index; }

		public int buildIndex { get { return m_Index; } }
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

		// At the end of the frame: every object not kept by DontDestroyOnLoad is destroyed, the
		// host's builder makes the scene, its components wake, then sceneLoaded fires.
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

		// progress climbs 0.1 a frame up to 0.9; the scene loads at the end of the first frame after
		// that with allowSceneActivation true.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation(sceneBuildIndex);
			Engine.loading = op;
			return op;
		}

		internal static void OnLoaded(int index)
		{
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try { handler(new Scene(index), LoadSceneMode.Single); }
				catch (System.Exception e) { Engine.Report(e, "sceneLoaded handler " + handler.Method.Name); }
			}
		}

		internal static void Clear() { sceneLoaded = null; }
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal readonly int scene;
		int frames;
		float m_Progress;
		bool m_Done;

		internal AsyncOperation(int scene) { this.scene = scene; }

		public float progress { get { return m_Progress; } }
		public bool isDone { get { return m_Done; } }
		public bool allowSceneActivation { get; set; } = true;

		// One frame of loading; true when the scene should be activated now.
		internal bool Tick()
		{
			frames++;
			m_Progress = System.Math.Min(0.9f, frames / 10f);
			return m_Progress >= 0.9f && allowSceneActivation;
		}

		internal void Finish()
		{
			m_Progress = 1f;
			m_Done = true;
		}
	}
}
