// Stand-in for the game engine's (UnityEngine) player loop: script lifecycle in the engine's
// order, coroutines and Invoke on a simulated clock, deferred Destroy, Instantiate, scene loading
// and object search. The host drives it: RegisterScene, Start, RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a simulated player loop on a fixed clock. Each RunFrame advances frame and time, then
	/// starts new scripts, steps the input libraries, and calls Update, plain coroutines, animation
	/// events, due invokes, LateUpdate and end-of-frame coroutines. After those it applies due
	/// destroys and any pending level load. Script messages are found by name through reflection
	/// and cached per type; a message with one parameter receives the argument, and one that
	/// returns IEnumerator becomes a coroutine. While suspended is above zero, as inside Build and
	/// Clone, Sync does nothing, so Awake and OnEnable run only once the whole tree exists. Clone
	/// first maps every source object to its copy, then copies fields, so references inside the
	/// tree point at the copies.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Each RunFrame moves time forward by exactly this step, however much real time passes,
		/// unlike the engine, whose frame length follows the real clock. A WaitForSeconds(0.1f)
		/// therefore resumes on the third frame after it is yielded, with the 1e-4 tolerance
		/// absorbing float rounding.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int suspended;
		static string pendingLevel;
		static AsyncOperation pendingOperation;

		internal static int frame;
		internal static float time, levelLoadTime;
		internal static string loadedLevelName = string.Empty;
		internal static int loadedLevel;

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		/// <summary>The scene's root objects, active or not (the host looks objects up by path).</summary>
		public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToArray(); } }
		internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		/// <summary>The host registers each scene's builder; the order of registration gives the index.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Builds objects with their lifecycle held back until build returns, as a scene file loads.</summary>
		public static void Build(Action build)
		{
			suspended++;
			try { build(); }
			finally { suspended--; }
			if (suspended == 0) foreach (GameObject r in Roots) Sync(r);
		}

		/// <summary>Takes an object built by the host out of the scene as a prefab asset: no lifecycle, kept across loads.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			go.isAsset = true;
			RemoveRoot(go);
			return go;
		}

		/// <summary>Starts the game at scene 0.</summary>
		public static void Start()
		{
			LoadNow(scenes[0].Key, false);
		}

		/// <summary>The application quits: PlayerPrefs are written to their file, as the engine does.</summary>
		public static void Quit() { PlayerPrefs.Save(); }

		/// <summary>For tests: removes every object, kept ones too, and every pending coroutine, invoke and load.</summary>
		public static void Reset()
		{
			foreach (GameObject r in Roots) DestroyNow(r);
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingLevel = null;
			pendingOperation = null;
		}

		public static void RunFrame()
		{
			frame++;
			time += FrameTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) StartIfNeeded(mb);
			Guard(FingerGestures.ProcessFrame);
			Guard(UICamera.ProcessFrame);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (Runs(mb)) { StartIfNeeded(mb); Call(mb, "Update", null); }
			StepCoroutines(false);
			foreach (Animation a in Live<Animation>()) a.SendEvents();
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > time + 1e-4f) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
				Call(inv.owner, inv.method, null);
			}
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (Runs(mb) && mb.started) Call(mb, "LateUpdate", null);
			StepCoroutines(true);
			foreach (var d in destroys.ToArray())
				if (d.Value <= time + 1e-4f) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				pendingOperation = null;
				LoadNow(level, true);
				if (op != null) { op.progress = 1f; op.isDone = true; }
			}
		}

		/// <summary>A library's frame step: an exception a handler throws is logged, as the engine does.</summary>
		static void Guard(Action step)
		{
			try { step(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static bool Runs(MonoBehaviour mb) { return mb.onEnabled && !mb.destroyed; }
		static void StartIfNeeded(MonoBehaviour mb)
		{
			if (!Runs(mb) || mb.started) return;
			mb.started = true;
			Call(mb, "Start", null);
		}

		static List<T> Live<T>()
		{
			var list = new List<T>();
			foreach (GameObject r in Roots)
				foreach (Transform t in r.transform.SelfAndDescendants())
					if (t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.Live.OfType<T>());
			return list;
		}

		/// <summary>Brings every script under go in line with its active and enabled state: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(GameObject go)
		{
			if (suspended > 0 || go.IsAsset) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
			{
				foreach (Behaviour b in t.gameObject.Live.OfType<Behaviour>().ToArray())
				{
					var mb = b as MonoBehaviour;
					if (mb == null)
					{
						bool on = t.gameObject.activeInHierarchy && b.enabled;
						if (on && !b.onEnabled) b.EngineEnable();
						b.onEnabled = on;
						continue;
					}
					bool active = t.gameObject.activeInHierarchy && !mb.destroyed;
					if (active && !mb.awoken)
					{
						mb.awoken = true;
						Call(mb, "Awake", null);
					}
					active = t.gameObject.activeInHierarchy && !mb.destroyed;
					if (active && mb.enabled && !mb.onEnabled)
					{
						mb.onEnabled = true;
						Call(mb, "OnEnable", null);
					}
					else if ((!active || !mb.enabled) && mb.onEnabled)
					{
						mb.onEnabled = false;
						if (!active) StopCoroutines(mb, c => true);
						Call(mb, "OnDisable", null);
					}
				}
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a script message by name with no or one argument; a thrown exception is logged, as the engine does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waitFor = co.routine.Current;
			co.readyFrame = frame + 1;
			var wait = co.waitFor as WaitForSeconds;
			co.readyTime = wait != null ? time + wait.seconds : 0f;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if ((co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
				if (Ready(co)) Step(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) return true;
			if (w is WaitForSeconds) return time + 1e-4f >= co.readyTime;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return frame >= co.readyFrame;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				RemoveRoot(go);
				go.transform.destroyed = true;
				go.destroyed = true;
				return;
			}
			var comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			var mb = obj as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
				if (mb.awoken) Call(mb, "OnDestroy", null);
				StopCoroutines(mb, c => true);
				CancelInvoke(mb, null);
			}
			if (comp != null) comp.gameObject.components.Remove(comp);
			obj.destroyed = true;
		}

		internal static void LoadLevel(string name, AsyncOperation op)
		{
			pendingLevel = name;
			pendingOperation = op;
		}
		internal static string SceneName(int index) { return scenes[index].Key; }

		static void LoadNow(string name, bool notify)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject r in Roots) if (!r.keep) DestroyNow(r);
			loadedLevelName = name;
			loadedLevel = index;
			levelLoadTime = time;
			Debug.Log("Loaded scene " + name);
			Build(scenes[index].Value);
			if (notify) foreach (MonoBehaviour mb in Live<MonoBehaviour>()) Call(mb, "OnLevelWasLoaded", index);
		}

		internal static IEnumerable<Object> Find(Type type, bool includingAssets)
		{
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				return includingAssets ? Resources.Assets.Where(type.IsInstanceOfType) : Enumerable.Empty<Object>();
			var found = new List<Object>();
			IEnumerable<GameObject> tops = includingAssets ? Roots.Concat(Resources.Assets.OfType<GameObject>()) : Roots;
			foreach (GameObject r in tops)
				foreach (Transform t in r.transform.SelfAndDescendants())
					if (includingAssets || t.gameObject.activeInHierarchy)
						found.AddRange(type == typeof(GameObject) ? new Object[] { t.gameObject } : t.gameObject.Live.Where(type.IsInstanceOfType));
			return found;
		}

		internal static Object[] Typed(Type type, IEnumerable<Object> items)
		{
			Object[] list = items.ToArray();
			var arr = (Object[])Array.CreateInstance(type, list.Length);
			Array.Copy(list, arr, list.Length);
			return arr;
		}

		/// <summary>Deep-clones a GameObject hierarchy (or a component's), re-pointing references inside the clone.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = null;
			suspended++;
			try
			{
				clone = CloneTree(srcGo, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				clone.name = srcGo.name + "(Clone)";
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally { suspended--; }
			Sync(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.Live)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		/// <summary>Scripts keep their serialized fields (public or [SerializeField]); stand-in components keep all their state.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is AnimationState) return ((AnimationState)value).Copy();
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in list) copy.Add(Remap(o, map));
				return copy;
			}
			return value;
		}
	}
}
