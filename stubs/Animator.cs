// Stand-in for the Unity engine (UnityEngine.Animator): keeps bool parameters and the last state played; no clips run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		// The host's: the state named in the last Play call (null before any).
		public string lastStatePlayed { get; private set; }

		public void SetFloat(string name, float value) { }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }

		public void SetInteger(string name, int value) { }

		public void SetLayerWeight(int layerIndex, float weight) { }

		public void Play(string stateName) { lastStatePlayed = stateName; }
	}
}
