// Stand-in for the Unity engine (UnityEngine.Animator): keeps bool and integer parameters and plays the clips the host
// gives it (Host.Clip), calling each clip's animation events on its own object; no picture, blending or layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		internal readonly List<Host.AnimClip> clips = new List<Host.AnimClip>();
		Host.AnimClip current;
		float time;          // in the current clip
		bool fresh;          // the current clip was just entered: its events at 0 are still due
		bool ended;          // the current clip does not loop and has reached its end
		bool played;         // the current clip was entered by Play: it goes on to its end whatever the parameters

		// The host's: the state named in the last Play call (null before any).
		public string lastStatePlayed { get; private set; }

		public void SetFloat(string name, float value) { }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }

		public void SetInteger(string name, int value) { ints[name] = value; }

		public void SetLayerWeight(int layerIndex, float weight) { }

		public void Play(string stateName)
		{
			lastStatePlayed = stateName;
			Host.AnimClip clip = clips.Find(c => c.state == stateName);
			if (clip != null) Enter(clip, true);
		}

		void Enter(Host.AnimClip clip, bool byPlay)
		{
			played = byPlay;
			current = clip;
			time = 0f;
			fresh = true;
			ended = false;
		}

		// Each frame after the scripts' Update: the current clip goes on while its condition holds (one that Play
		// entered, until its end), else the first clip whose condition holds is entered; then time passes.
		internal void Advance(float dt)
		{
			if (current != null && (played || current.when == null ? ended : !Holds(current))) current = null;
			if (current == null)
			{
				Host.AnimClip next = clips.Find(c => c.when != null && Holds(c));
				if (next == null) return;
				Enter(next, false);
			}
			Host.AnimClip clip = current;
			while (!ended && current == clip)
			{
				float to = time + dt;
				float stop = Math.Min(to, clip.length);
				foreach (Host.AnimClip.Event e in clip.events)
					if ((fresh ? e.time >= time : e.time > time) && e.time <= stop && current == clip && !destroyed) Fire(e);
				fresh = false;
				if (to < clip.length || clip.length <= 0f) { time = to; return; }
				if (!clip.loop) { time = clip.length; ended = true; return; }
				dt = to - clip.length;
				time = 0f;
				fresh = true;
			}
		}

		// Every term of the clip's condition holds.
		bool Holds(Host.AnimClip clip)
		{
			foreach (Host.AnimClip.Term t in clip.when)
			{
				int value;
				if (t.op == ' ' || t.op == '!') { if (GetBool(t.name) == (t.op == '!')) return false; continue; }
				ints.TryGetValue(t.name, out value);
				if (t.op == '>' ? value <= t.value : value != t.value) return false;
			}
			return true;
		}

		// As Unity does for an animation event: the method on the components of this object; an exception is logged.
		void Fire(Host.AnimClip.Event e)
		{
			try { Host.Send(gameObject, e.method, e.arg); }
			catch (Exception ex) { Engine.Report(ex, "animation event " + e.method); }
		}

		void OnDisable() { current = null; }
	}
}
