// Stand-in for the Unity engine's audio: AudioSource (plays for its clip's length, no sound comes out)
// and UnityEngine.Audio.AudioMixer (keeps the values set on it).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		/// <summary>Seconds the clip lasts (the clip asset's length; set by the start).</summary>
		public float clipLength = 1f;
		public bool loop;
		public bool mute;
		float playingUntil = -1f;

		public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.unscaledTime < playingUntil); } }

		public void Play() { playingUntil = Time.unscaledTime + clipLength; }
		public void Stop() { playingUntil = -1f; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
