// Stand-in for the Unity engine's UnityEngine.SceneManagement: scenes are built by the builders that the
// start registers (EngineHost.RegisterScene) and load over a few frames, as an asynchronous load does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string nameField;
		internal static readonly Scene DontDestroy = Named("DontDestroyOnLoad");
		internal static Scene Named(string name) { return new Scene { nameField = name }; }

		public string name { get { return nameField; } }

		public GameObject[] GetRootGameObjects()
		{
			string n = nameField;
			return EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.scene.nameField == n).ToArray();
		}
	}

	public static class SceneManager
	{
		class Load
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation op;
			public int frames;
		}

		internal static readonly List<KeyValuePair<string, Action<string>>> builders = new List<KeyValuePair<string, Action<string>>>();
		static readonly List<Load> loading = new List<Load>();
		static readonly List<string> loaded = new List<string> { "main" };
		static string active = "main";

		internal static void ResetAll()
		{
			loading.Clear();
			loaded.Clear();
			loaded.Add("main");
			active = "main";
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var load = new Load { name = sceneName, mode = mode, op = new AsyncOperation() };
			if (Builder(sceneName) == null)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			loading.Add(load);
			return load.op;
		}

		static Action<string> Builder(string name)
		{
			foreach (var b in builders)
				if (b.Key == name || (b.Key.EndsWith("*") && name.StartsWith(b.Key.TrimEnd('*')))) return b.Value;
			return null;
		}

		/// <summary>Advances the loads: each takes four frames, then its scene is built and activated.</summary>
		internal static void Step()
		{
			foreach (Load l in loading.ToArray())
			{
				l.frames++;
				// Progress reads 0.3, 0.6 and 0.9 on the first three steps and the scene is built
				// on the fourth, a fixed four frames for every scene, while in Unity the load time
				// depends on the scene.
				if (l.frames < 4) { l.op.progressField = 0.3f * l.frames; continue; }
				loading.Remove(l);
				if (l.mode == LoadSceneMode.Single)
				{
					foreach (GameObject go in EngineHost.SceneObjects())
						if (go.transform.parent == null && go.scene.nameField != Scene.DontDestroy.nameField) EngineHost.DestroyNow(go);
					loaded.Clear();
					active = l.name;
				}
				loaded.Add(l.name);
				Scene prev = EngineHost.TargetScene;
				EngineHost.TargetScene = Scene.Named(l.name);
				try { EngineHost.Build(() => Builder(l.name)(l.name)); }
				finally { EngineHost.TargetScene = prev.nameField == null || l.mode == LoadSceneMode.Single ? Scene.Named(active) : prev; }
				l.op.progressField = 1f;
				l.op.isDoneField = true;
			}
		}

		public static Scene GetActiveScene() { return Scene.Named(active); }

		public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? Scene.Named(name) : default(Scene); }

		public static void MergeScenes(Scene sourceScene, Scene destinationScene)
		{
			foreach (GameObject go in sourceScene.GetRootGameObjects()) go.scene = destinationScene;
			loaded.Remove(sourceScene.nameField);
		}
	}
}
