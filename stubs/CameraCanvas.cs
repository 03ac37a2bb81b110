// Stand-in for the Unity engine (UnityEngine.Camera, Canvas): types only; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
	}
}
