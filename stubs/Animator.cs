// Stand-in for the Unity engine (UnityEngine.Animator): keeps parameters, layer weights and the last state played; no clips run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		// The host's: the state named in the last Play call (null before any).
		public string lastStatePlayed { get; private set; }

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }

		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float v; return layerWeights.TryGetValue(layerIndex, out v) ? v : (layerIndex == 0 ? 1f : 0f); }

		public void Play(string stateName) { lastStatePlayed = stateName; }
	}
}
