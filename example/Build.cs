// The start's small tools for building scenes and prefabs the way the editor's scene files describe them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static class Build
	{
		/// <summary>A new object under parent (a root when parent is null), active unless said.</summary>
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent);
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>A new object with one component, returned.</summary>
		public static T Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Obj<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>A button whose tap runs onClick (what the scene's button event holds).</summary>
		public static Button Button(string name, Transform parent, UnityAction onClick)
		{
			Button b = Obj<Button>(name, parent);
			b.gameObject.AddComponent<Image>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		public static AudioSource Sound(string name, Transform parent, float length = 0.5f, bool loop = false)
		{
			AudioSource a = Obj<AudioSource>(name, parent);
			a.clipLength = length;
			a.loop = loop;
			return a;
		}

		public static AudioSource[] Sounds(string name, Transform parent, int count = 1)
		{
			var all = new AudioSource[count];
			for (int i = 0; i < count; i++) all[i] = Sound(name + i, parent);
			return all;
		}

		/// <summary>An animator whose states use the float parameter "speed" (popup clips play both ways).</summary>
		public static Animator Animator(GameObject go, bool unscaled = false)
		{
			Animator a = go.AddComponent<Animator>();
			if (unscaled) a.updateMode = AnimatorUpdateMode.UnscaledTime;
			return a;
		}

		/// <summary>Finds an object by its path from a root, active or not ("UI/pop_shop/close").</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in EngineHost.Roots())
			{
				if (root.name != parts[0]) continue;
				Transform t = root.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}
}
