// Stand-in for the Unity engine's Animator. The start declares each animator's states as the clip and
// controller assets would (length, looping, the float parameter that scales its speed, events, and the
// state it passes to at its end);
// playback advances with scaled time (or unscaled, per updateMode) and an event calls the named method on
// the object's scripts when the playhead reaches it in the direction it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float normalized;

		public int fullPathHash { get { return Animator.StringToHash(stateName ?? ""); } }
		public float normalizedTime { get { return normalized; } }
		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		/// <summary>A state as the clip and controller assets describe it.</summary>
		public class State
		{
			public string name;
			public float length = 1f;
			public bool loop;
			public string speedParameter;
			public string next, nextCondition;
			public readonly List<KeyValuePair<float, KeyValuePair<string, object>>> events = new List<KeyValuePair<float, KeyValuePair<string, object>>>();

			/// <summary>Adds an event at a normalized time that calls method (with arg when given).</summary>
			public State Event(float normalizedTime, string method, object arg = null)
			{
				events.Add(new KeyValuePair<float, KeyValuePair<string, object>>(normalizedTime, new KeyValuePair<string, object>(method, arg)));
				return this;
			}

			/// <summary>At its end, played forward, passes to state while the bool parameter is true.</summary>
			public State Then(string state, string boolParameter)
			{
				next = state;
				nextCondition = boolParameter;
				return this;
			}
		}

		public List<State> states = new List<State>();
		public AnimatorUpdateMode updateMode;
		public float speed = 1f;
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] State current;
		[NonSerialized] float time;
		[NonSerialized] bool justStarted;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		/// <summary>Declares a state (not part of the engine's API: the start's stand-in for the assets).</summary>
		public State AddState(string name, float length, bool loop = false, string speedParameter = null)
		{
			var s = new State { name = name, length = length, loop = loop, speedParameter = speedParameter };
			states.Add(s);
			return s;
		}

		State Find(string name)
		{
			State s = states.FirstOrDefault(x => x.name == name);
			if (s == null)
			{
				s = new State { name = name };
				states.Add(s);
			}
			return s;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			State s = Find(stateName);
			if (s == current && float.IsNegativeInfinity(normalizedTime)) return;
			current = s;
			// A clip that does not loop holds its last frame past its end: a run started beyond it
			// starts from its end (and does not cross the events there).
			time = float.IsNegativeInfinity(normalizedTime) ? 0f : s.loop ? normalizedTime : Math.Max(0f, Math.Min(1f, normalizedTime));
			justStarted = true;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			State s = states.FirstOrDefault(x => StringToHash(x.name) == stateNameHash);
			if (s != null) Play(s.name, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = current == null ? null : current.name, normalized = time };
		}

		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		internal static void StepAll(float scaledDelta)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				var a = go.GetComponent<Animator>();
				if (a != null && a.enabled) a.Step(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.frameStep : scaledDelta);
			}
		}

		void Step(float dt)
		{
			State s = current;
			if (s == null) return;
			float rate = speed * (s.speedParameter == null ? 1f : GetFloat(s.speedParameter));
			float prev = time, next = time + dt * rate / Math.Max(s.length, 1e-4f);
			bool first = justStarted;
			justStarted = false;
			if (rate == 0f) return;
			if (!s.loop) next = Math.Max(0f, Math.Min(1f, next));
			time = next;
			foreach (var e in s.events.ToArray())
			{
				if (current != s) break;
				if (Crosses(prev, next, e.Key, first, s.loop))
					gameObject.SendMessageInternal(e.Value.Key, e.Value.Value);
			}
			if (s.loop && current == s && (time >= 1f || time < 0f)) time -= (float)Math.Floor(time);
			bool pass;
			if (s.next != null && current == s && rate > 0f && time >= 1f && bools.TryGetValue(s.nextCondition, out pass) && pass)
				Play(s.next, -1, 0f);
		}

		static bool Crosses(float prev, float next, float at, bool first, bool loop)
		{
			if (loop)
			{
				float lo = Math.Min(prev, next), hi = Math.Max(prev, next);
				for (float k = (float)Math.Floor(lo); k <= hi; k++)
				{
					float t = k + at;
					if (next > prev ? (t > prev || (first && t == prev)) && t <= next : t < prev && t >= next) return true;
				}
				return false;
			}
			if (next > prev) return (at > prev || (first && at == prev)) && at <= next;
			return at < prev && at >= next;
		}
	}
}
