// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform): an Android player that is not genuine.
namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return Host.SaveFolder; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The engine's integrity check: this build is not the genuine signed one.
		public static bool genuine { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;

		// Seen by the host as Host.QuitRequested.
		public static void Quit() { Engine.quitRequested = true; }
	}

	public enum RuntimePlatform
	{
		Android = 11
	}
}
