// Stand-in for the Unity engine's core (namespace UnityEngine): objects and components, the transform
// hierarchy, Instantiate, the player loop with coroutines, Time, Debug, Application and Resources.
// No rendering and no editor: only what the game's scripts call, doing the plain thing the engine does.
// EngineHost is not part of the engine's API: it is how the start and the tests drive this stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyPending;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.scene = Scene.DontDestroy;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original, false, Vector3.zero, Quaternion.identity);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;
		internal Scene sceneField;
		internal int serial;

		public string tag = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineHost.CreatingAssets;
			sceneField = isAsset ? default(Scene) : EngineHost.TargetScene;
			serial = EngineHost.NextSerial();
			components.Add(new Transform { gameObjectField = this });
			if (!isAsset) EngineHost.allObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Scene scene
		{
			get { Transform r = transform.root; return r == transform ? sceneField : r.gameObject.sceneField; }
			internal set { sceneField = value; }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(Transform)))
			{
				var rt = (Transform)Activator.CreateInstance(type, true);
				rt.CopyFrom(transform);
				rt.gameObjectField = this;
				components[0] = rt;
				return rt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			EngineHost.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			EngineHost.ActiveChanged(this, was);
		}

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go.PathEndsWith(path, name.StartsWith("/"))) return go;
			}
			return null;
		}

		internal bool PathEndsWith(string path, bool fromRoot)
		{
			string[] parts = path.Split('/');
			Transform t = transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return !fromRoot || t == null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		internal void SendMessageInternal(string method, object arg)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) EngineHost.Call(c, method, arg, true);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		[NonSerialized] internal bool awoken, started, enabledCalled;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField == null ? null : gameObjectField.transform; } }
		public override string name { get { return gameObjectField == null ? "" : gameObjectField.name; } set { if (gameObjectField != null) gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				EngineHost.EnabledChanged(this);
			}
		}

		internal bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] internal Vector3 localPositionField;
		[NonSerialized] internal Quaternion localRotationField = Quaternion.identity;
		[NonSerialized] internal Vector3 localScaleField = new Vector3(1, 1, 1);

		internal void CopyFrom(Transform t)
		{
			localPositionField = t.localPositionField;
			localRotationField = t.localRotationField;
			localScaleField = t.localScaleField;
			parentField = t.parentField;
			children.AddRange(t.children);
			if (parentField != null) parentField.children[parentField.children.IndexOf(t)] = this;
			foreach (Transform c in children) c.parentField = this;
		}

		public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Inverse(parentField.rotation) * value; }
		}

		public Transform parent { get { return parentField; } set { SetParent(value); } }

		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p)
		{
			if (p == parentField) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentField == null) gameObject.sceneField = gameObject.scene;
			if (parentField != null) parentField.children.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this);
			// Only position and rotation are put back after the reparent, while localScale keeps
			// its old local value. Unity's SetParent, with its default worldPositionStays, also
			// adjusts the local scale so the world scale stays the same.
			position = pos;
			rotation = rot;
			EngineHost.ActiveChanged(gameObject, was);
		}

		public void SetAsLastSibling()
		{
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = localScaleField;
			Vector3 local = localPositionField + localRotationField * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			return parentField == null ? local : parentField.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 p = (parentField == null ? w : parentField.InverseTransformPoint(w)) - localPositionField;
			p = Inverse(localRotationField) * p;
			Vector3 s = localScaleField;
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			float half = angle * (float)Math.PI / 360f, s = (float)Math.Sin(half) / len;
			var q = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public sealed class HideInInspector : Attribute { }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal float progressField;
		internal bool isDoneField;
		public bool isDone { get { return isDoneField; } }
		public float progress { get { return progressField; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object assetField;
		public Object asset { get { return assetField; } }
	}

	public static class Time
	{
		/// <summary>
		/// Game time here counts frames, not the clock. Each Frame adds exactly this step times
		/// timeScale to time, and this step to unscaledTime, however long the frame really took.
		/// Unity's deltaTime follows the real frame length. Only realtimeSinceStartup reads a real
		/// clock.
		/// </summary>
		internal const float frameStep = 1f / 60f;
		internal static float timeField, deltaTimeField, unscaledTimeField;
		internal static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static float _timeScale = 1f;

		public static float time { get { return timeField; } }
		public static float deltaTime { get { return deltaTimeField; } }
		public static float unscaledTime { get { return unscaledTimeField; } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum SystemLanguage
	{
		Arabic, Chinese, ChineseSimplified, ChineseTraditional, Dutch, English, French, German, Italian, Japanese,
		Korean, Portuguese, Russian, Spanish, Turkish, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever machine it runs on, unlike Unity, which reports
		/// the platform the player is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				// The language comes from the GAME_LANGUAGE environment variable, parsed as a
				// member name without regard to case, so "french" gives French. It falls back to
				// English when the variable is unset or cannot be parsed. Unity reads the device's
				// language setting instead.
				string v = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				return !string.IsNullOrEmpty(v) && Enum.TryParse(v, true, out l) ? l : SystemLanguage.English;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				// The path comes from the GAME_DATA_PATH environment variable, or else is a
				// .game_data folder in the user's home folder. Unity picks a folder for each
				// platform and application. Nothing here creates the folder.
				string v = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(v))
					v = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_data");
				return v;
			}
		}

		/// <summary>
		/// The value is only stored, and Frame always advances one fixed step whatever it holds.
		/// Unity uses it to pace rendering. Its default here is 0, where Unity's is -1.
		/// </summary>
		public static int targetFrameRate { get; set; }
	}

	public class TextAsset : Object
	{
		readonly string _text;
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
	}

	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class Sprite : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (registered.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
			// Besides registered objects, only TextAssets load, from a Resources folder beside the
			// program's base directory. Any other type not registered under the path gives null.
			// Unity loads any asset type from its built Resources.
			if (!typeof(TextAsset).IsAssignableFrom(systemTypeInstance)) return null;
			string full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			// Any extension matches. When several files share the name, the alphabetically first
			// path wins, so "a/b" with b.json and b.txt present loads b.json.
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}

	/// <summary>
	/// Not part of the engine: the stand-in's own driver, used by the start and the tests. It keeps the
	/// objects, runs frames (the player loop), builds scenes and prefabs and clones object trees.
	/// </summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> awakeQueue = new List<Component>();
		static int buildDepth, serial;
		static float fixedAccumulator;

		/// <summary>While true, new GameObjects are assets (prefabs): in no scene, never updated.</summary>
		internal static bool CreatingAssets;
		internal static Scene TargetScene = Scene.Named("main");

		internal static int NextSerial() { return ++serial; }

		/// <summary>The root objects of every loaded scene, oldest first.</summary>
		public static GameObject[] Roots()
		{
			return SceneObjects().Where(g => g.transform.parent == null).ToArray();
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			allObjects.RemoveAll(g => g.destroyed);
			return allObjects.ToArray();
		}

		/// <summary>Runs build with Awake/OnEnable held back until it returns, as a scene load does once its
		/// objects and their fields are all set.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			if (buildDepth == 0) FlushAwake();
		}

		/// <summary>Builds a prefab: objects made by build are assets, outside every scene.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = CreatingAssets;
			CreatingAssets = true;
			try { return build(); }
			finally { CreatingAssets = was; }
		}

		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

		/// <summary>Sets a layer's index in the layer table (the project's tag and layer settings).</summary>
		public static void SetLayer(string name, int index) { LayerMask.layers[name] = index; }

		/// <summary>Registers the builder of a scene; a name ending in * serves every scene it starts.</summary>
		public static void RegisterScene(string name, Action<string> build)
		{
			SceneManager.builders.Add(new KeyValuePair<string, Action<string>>(name, build));
		}

		/// <summary>Clears every object, scene and timer (for tests that start the game anew).</summary>
		public static void Reset()
		{
			foreach (GameObject go in allObjects.ToArray()) DestroyNow(go);
			allObjects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			awakeQueue.Clear();
			Resources.registered.Clear();
			SceneManager.builders.Clear();
			SceneManager.ResetAll();
			Time.timeField = 0;
			Time.timeScale = 1;
			TargetScene = Scene.Named("main");
		}

		internal static void OnComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isAsset) return;
			if (buildDepth > 0) { awakeQueue.Add(c); return; }
			if (go.activeInHierarchy) Wake(c);
		}

		static void FlushAwake()
		{
			var list = awakeQueue.ToList();
			awakeQueue.Clear();
			foreach (Component c in list)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null, false);
			}
			var b = c as Behaviour;
			if (b != null && b.isActiveAndEnabled && !b.enabledCalled)
			{
				b.enabledCalled = true;
				Call(c, "OnEnable", null, false);
			}
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isAsset) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			var all = new List<Component>();
			Collect(go.transform, all);
			if (buildDepth > 0) { if (now) awakeQueue.AddRange(all); return; }
			foreach (Component c in all)
			{
				if (c.destroyed) continue;
				if (now) Wake(c);
				else Disable(c);
			}
			if (!now) coroutines.RemoveAll(co => co.owner != null && all.Contains(co.owner));
		}

		static void Collect(Transform t, List<Component> into)
		{
			if (!t.gameObject.activeSelf && into.Count > 0) return;
			into.AddRange(t.gameObject.components);
			foreach (Transform c in t.children) Collect(c, into);
		}

		static void Disable(Component c)
		{
			var b = c as Behaviour;
			if (b == null || !b.enabledCalled) return;
			b.enabledCalled = false;
			Call(c, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy || !b.awoken) return;
			if (b.enabled) Wake(b);
			else Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			obj.destroyPending = true;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				allObjects.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Disable(c);
			if (c.awoken) Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type t, string name, bool withArg)
		{
			string key = t.FullName + ":" + name + ":" + withArg;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == (withArg ? 1 : 0) || (withArg && x.GetParameters().Length == 0)));
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name, as the engine does; an exception is logged and the loop goes on.</summary>
		internal static void Call(Component c, string method, object arg, bool withArg)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), method, withArg);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				var e = r as IEnumerator;
				if (e != null) StartCoroutine((MonoBehaviour)c, e);
			}
			catch (TargetInvocationException ex)
			{
				LogException(ex.InnerException);
			}
		}

		/// <summary>Logs an exception from a script as the engine does, and the game goes on.</summary>
		public static void LogException(Exception ex)
		{
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		static IEnumerable<MonoBehaviour> ActiveScripts()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.isActiveAndEnabled) yield return mb;
				}
			}
		}

		/// <summary>Sends a message with one argument to every active script (OnApplicationFocus and the like).</summary>
		public static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour mb in ActiveScripts().ToList()) Call(mb, method, arg, arg != null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(co => co.owner == owner); }

		static void Advance(Coroutine co)
		{
			co.waitingOn = null;
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); more = false; co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				var nested = y as IEnumerator;
				if (nested != null) { co.stack.Push(nested); continue; }
				var ws = y as WaitForSeconds;
				if (ws != null) co.resumeAt = Time.time + ws.seconds;
				co.waitingOn = y ?? co;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, string phase)
		{
			object w = co.waitingOn;
			if (w is WaitForEndOfFrame) return phase == "end";
			if (w is WaitForFixedUpdate) return phase == "fixed";
			if (phase != "update") return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			var inner = w as Coroutine;
			if (inner != null && inner != co) return inner.done;
			var op = w as AsyncOperation;
			if (op != null) return op.isDone;
			var www = w as WWW;
			if (www != null) return www.isDone;
			return true;
		}

		static void RunCoroutines(string phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co) || co.owner == null || co.owner.destroyed) continue;
				if (co.waitingOn == null || !Ready(co, phase)) continue;
				Advance(co);
			}
		}

		// ---- the frame ----

		/// <summary>Runs one frame of the player loop: a fixed 1/60 s step times timeScale.</summary>
		public static void Frame()
		{
			Time.deltaTimeField = Time.frameStep * Time.timeScale;
			Time.timeField += Time.deltaTimeField;
			Time.unscaledTimeField += Time.frameStep;

			foreach (MonoBehaviour mb in ActiveScripts().ToList())
				if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }

			fixedAccumulator += Time.deltaTimeField;
			// The fixed step equals the frame step, so at timeScale 1 every Frame runs exactly one
			// FixedUpdate; the small epsilon absorbs float error in the accumulator. At timeScale
			// 0.5 the accumulator gains 1/120 s a frame, so FixedUpdate runs every second frame.
			// Unity times fixed steps by its own fixedDeltaTime against real frame time.
			while (fixedAccumulator >= Time.frameStep - 1e-6f)
			{
				fixedAccumulator -= Time.frameStep;
				foreach (MonoBehaviour mb in ActiveScripts().ToList()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null, false);
				RunCoroutines("fixed");
			}

			foreach (MonoBehaviour mb in ActiveScripts().ToList())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null, false);
			RunCoroutines("update");

			SceneManager.Step();
			Animator.StepAll(Time.deltaTimeField);
			Physics2D.Step();
			Renderer.StepVisibility();

			RunCoroutines("end");
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time + 1e-4f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		}

		/// <summary>Runs frames until the given seconds of real game time (unscaled frames) have passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.frameStep);
			for (int i = 0; i < frames; i++) Frame();
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Only a GameObject or a Component can be copied in this stub, and any other object
			// throws an ArgumentException. Unity also clones other objects, such as a
			// ScriptableObject.
			if (src == null) throw new ArgumentException("Instantiate needs a GameObject or Component");
			var map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToList())
				{
					var c = pair.Value as Component;
					if (c != null && !(c is Transform)) CopyFields((Component)pair.Key, c, map);
				}
				if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
			});
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			Transform t = go.transform;
			t.localPositionField = src.transform.localPositionField;
			t.localRotationField = src.transform.localRotationField;
			t.localScaleField = src.transform.localScaleField;
			map[src.transform] = t;
			if (parent != null) { t.parentField = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObjectField = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			foreach (Component nc in go.components) if (!(nc is Transform)) OnComponentAdded(nc);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool engineType = t.Assembly == typeof(Object).Assembly;
					// On Instantiate, script fields are copied only when they are public. A
					// private field marked [SerializeField] therefore keeps the new instance's
					// default, whereas Unity copies it. Engine types from this assembly copy all
					// their fields.
					if (!engineType && !f.IsPublic) continue;
					if (!engineType && !Serializable(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && (t.IsValueType || t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var arr = v as Array;
			if (arr != null)
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			var dict = v as IDictionary;
			if (dict != null)
			{
				var copy = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry x in dict) copy[x.Key] = Remap(x.Value, map);
				return copy;
			}
			var list = v as IList;
			if (list != null)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || !t.IsSerializable) return v;
			object clone = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(clone, Remap(f.GetValue(v), map));
			return clone;
		}
	}
}
