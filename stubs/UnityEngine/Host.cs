// Stand-in for the game engine (Unity 4 era): the part that hosts the scripts. It keeps the objects,
// sends the scripts their messages, runs the frames, loads the scenes that the host registered, and
// holds the host's few calls (register a scene or a resource, press a key, set the platform, run
// frames, clear everything). Used only by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float next, rate;
		}

		/// <summary>
		/// Every frame advances a fixed 1/30 second of unscaled time here, unlike the engine, where
		/// the length of a frame varies with the device and the load.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		internal const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<Renderer> seen = new HashSet<Renderer>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static int building;
		static int frame;
		static float fixedTime;

		/// <summary>Every line the game logs goes here; the default writes it to standard output.</summary>
		public static Action<string> Log = Console.WriteLine;

		/// <summary>Exceptions that scripts threw inside a frame's messages; the engine logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>What Resources.Load returns for this path; a GameObject becomes an asset, kept out of every scene.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
			if (go != null)
				MarkAsset(go);
			resources[path] = asset;
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				MarkAsset(child.gameObject);
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

		/// <summary>Destroys every object, empties PlayerPrefs and restores the clock, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				MarkDestroyed(go);
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			keys.Clear();
			seen.Clear();
			Errors.Clear();
			pendingLevel = null;
			Time.time = 0;
			Time.timeScale = 1;
			fixedTime = 0;
			Application.loadedLevelName = string.Empty;
			Application.platform = RuntimePlatform.WindowsPlayer;
			PlayerPrefs.Clear();
		}

		/// <summary>Loads a scene now, as the engine does with the first scene of the build.</summary>
		public static void Start(string level)
		{
			pendingLevel = level;
			LoadPending();
		}

		/// <summary>Runs frames for this much real time (scaled time stops while timeScale is 0).</summary>
		public static void Run(float seconds)
		{
			int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < count; i++)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			Time.deltaTime = dt;
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Send(mb, "Start");
				}
			fixedTime += dt;
			while (fixedTime >= FixedStep) {
				fixedTime -= FixedStep;
				Time.deltaTime = FixedStep;
				SendAll("FixedUpdate");
			}
			Time.deltaTime = dt;
			SendAll("Update");
			RunInvokes();
			RunCoroutines();
			// OnBecameVisible goes once per renderer until Reset: the first frame it is enabled on
			// an active object, whether or not a camera faces it. OnBecameInvisible is never sent.
			// The engine sends both each time a camera starts or stops seeing the renderer.
			foreach (GameObject go in objects.ToArray())
				foreach (Renderer r in go.GetComponents<Renderer>())
					if (r.enabled && go.activeInHierarchy && seen.Add(r))
						foreach (Component c in go.components.ToArray())
							if (c is MonoBehaviour)
								Send(c, "OnBecameVisible");
			keys.Clear();
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) {
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			LoadPending();
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Send(mb, message);
		}

		/// <summary>A message sent by the engine: an exception is logged and the frame goes on.</summary>
		static void Send(Component c, string message)
		{
			try {
				Call(c, message, null);
			} catch (Exception e) {
				Errors.Add(e);
				Debug.Log("Exception in " + c.GetType().Name + "." + message + ": " + e);
			}
		}

		/// <summary>Calls a method by name on a script, private ones too; true when it has one.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg };
			object result;
			try {
				result = m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator && c is MonoBehaviour)
				StartCoroutine((MonoBehaviour)c, (IEnumerator)result).name = name;
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		/// <summary>Awake (once) and OnEnable for the active part of this tree; reactivate also re-enables the ones already awake.</summary>
		internal static void Awaken(GameObject go, bool reactivate)
		{
			if (building > 0 || go.isAsset || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || (c.awoken && !reactivate))
					continue;
				bool first = !c.awoken;
				c.awoken = true;
				if (c is MonoBehaviour) {
					// An exception from Awake or OnEnable here reaches whoever called
					// AddComponent, Instantiate or the scene load, unlike the engine, which logs
					// it and goes on.
					if (first)
						Call(c, "Awake", null);
					if (((Behaviour)c).enabled && !c.destroyed)
						Call(c, "OnEnable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Awaken(child.gameObject, reactivate);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (building > 0 || go.isAsset)
				return;
			if (nowActive)
				Awaken(go, true);
			else
				Disable(go);
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled)
					Call(c, "OnDisable", null);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Disable(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>
		/// No OnDestroy is sent to a destroyed script or to the scripts of a destroyed object,
		/// scene loads included, unlike the engine, which sends it.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is Behaviour && c.awoken && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
					Call(c, "OnDisable", null);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
				Disable(go);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		internal static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) {
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
		}

		static void LoadPending()
		{
			if (pendingLevel == null)
				return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.destroyed)
					DestroyNow(go);
			Application.loadedLevelName = name;
			int first = objects.Count;
			building++;
			try {
				scenes[name]();
			} finally {
				building--;
			}
			// Scripts get no OnLevelWasLoaded once the scene is built, unlike the engine, which
			// sends it after a load.
			foreach (GameObject go in objects.GetRange(first, objects.Count - first).ToArray())
				if (go.transform.parent == null)
					Awaken(go, false);
		}

		/// <summary>
		/// Copies the whole tree and each component's fields (a script's public and serialized ones, as
		/// the engine serializes them); references into the copied tree point at the copies. The copies
		/// then get Awake and OnEnable.
		/// </summary>
		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try {
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Value is Component && !(pair.Value is Transform))
						Remap((Component)pair.Key, (Component)pair.Value, map);
			} finally {
				building--;
			}
			copy.name = source.name + "(Clone)";
			if (place != null)
				place(copy.transform);
			Awaken(copy, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			if (parent != null) {
				ct.SetParentRaw(parent);
			}
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				map[c] = cc;
				copy.Attach(cc);
			}
			foreach (Transform child in st.children)
				CopyTree(child.gameObject, ct, map);
			return copy;
		}

		static void Remap(Component source, Component copy, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// A serialized List or other class object ends up shared between the copy and
					// the original. Public readonly fields and fields of types the engine cannot
					// serialize are copied too. The engine instead gives the copy its own lists
					// and objects and leaves such fields at their initial values.
					bool serialized = t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
					if (serialized)
						f.SetValue(copy, MapValue(f.GetValue(source), map));
				}
			copy.OnCopied();
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object mapped;
			if (obj != null && map.TryGetValue(obj, out mapped))
				return mapped;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) {
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			WaitForSeconds wait = current as WaitForSeconds;
			// Any yield other than WaitForSeconds resumes on the next frame. Yielding another
			// Coroutine therefore does not wait for it to finish, unlike the engine, which waits.
			co.resumeAt = wait != null ? Time.time + wait.seconds : float.MinValue;
			co.frame = frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(co);
					continue;
				}
				if (co.frame == frame || co.resumeAt > Time.time)
					continue;
				try {
					Step(co);
				} catch (Exception e) {
					co.done = true;
					Errors.Add(e);
					Debug.Log("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				}
				if (co.done)
					coroutines.Remove(co);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray()) {
				if (!inv.owner) {
					invokes.Remove(inv);
					continue;
				}
				if (inv.next > Time.time || !invokes.Contains(inv))
					continue;
				inv.next += inv.rate;
				Send(inv.owner, inv.method);
			}
		}
	}
}
