// Plain stand-in of the Unity player loop, and the host-side calls that play Unity's part (the scene,
// input, clicks, collisions, resources). Not Unity API: tests and the example call Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a simulated Unity frame loop over a static scene list. Each Frame runs due Later
	/// callbacks, then Start, FixedUpdate, Update, OnFrame hooks, due Invokes, coroutines and
	/// LateUpdate. It then runs an OnGUI pass whose items become Drawn, steps end-of-frame
	/// coroutines, handles due destroys and a pending level load, and advances time. Scripts get
	/// messages by reflection through Call, and tests feed input, clicks, collisions and resources
	/// in through static calls. Reset clears all of this shared state between runs.
	/// </summary>
	public class GUIItem
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public override string ToString() { return Kind + " \"" + Text + "\""; }
	}

	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		class Invocation { public MonoBehaviour mb; public string name; public float at, repeat; }
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
		static object pendingLevel;
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, Action> levelSetups = new Dictionary<string, Action>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Dictionary<string, int> held = new Dictionary<string, int>();
		internal static List<object> clicks = new List<object>();
		internal static List<KeyValuePair<Vector2, string>> typed = new List<KeyValuePair<Vector2, string>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static float DeltaTime = 0.02f;
		public static int FrameCount;
		public static List<string> Log = new List<string>();
		public static bool EchoLog;
		public static List<GUIItem> Drawn = new List<GUIItem>();
		internal static List<GUIItem> drawing;
		public static bool AnyKey;
		public static Vector3 MousePosition;
		public static string[] LevelNames = new string[0];
		public static bool AdReady = true;
		public static Dictionary<string, double> Achievements = new Dictionary<string, double>();
		/// <summary>Plug-in stand-ins hook their own reset here.</summary>
		public static event Action OnReset;
		/// <summary>Plug-in stand-ins hook their own per-frame work here (after Update, as a plug-in's Update would run).</summary>
		public static event Action OnFrame;

		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); later.Clear();
			pendingLevel = null; resources.Clear(); levelSetups.Clear(); axes.Clear(); held.Clear();
			clicks.Clear(); typed.Clear(); Log.Clear(); Drawn.Clear(); drawing = null;
			AnyKey = false; MousePosition = Vector3.zero; FrameCount = 0; DeltaTime = 0.02f;
			Time.time = 0; Time.timeSinceLevelLoad = 0; Time.timeScale = 1;
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			GUI.skin = new GUISkin(); Random.InitState(0); Screen.lockCursor = false;
			AdReady = true; Advertisements.Advertisement.initialized = false; Achievements.Clear();
			Social.Active = new SocialPlatforms.Local(); PlayerPrefs.Reload();
			if (OnReset != null) OnReset();
		}

		// ---- the scene ----
		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset).ToList(); }
		internal static void Walk(GameObject go, Action<GameObject> act)
		{
			act(go);
			foreach (Transform c in go.transform.children.ToList()) Walk(c.gameObject, act);
		}
		internal static IEnumerable<MonoBehaviour> Scripts()
		{
			return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
		static bool Runs(MonoBehaviour mb) { return mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>An asset under Resources: a registered GameObject leaves the scene, as a prefab is no scene object.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject) ((GameObject)asset).transform.root.gameObject.asset = true;
		}
		/// <summary>A prefab: an object outside the scene whose scripts never run (children may be added to it).</summary>
		public static GameObject Prefab(string name, params Type[] scripts)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			foreach (Type t in scripts) g.AddComponent(t);
			return g;
		}
		internal static Object Resource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }
		/// <summary>What the level's scene holds: run after a level of that name loads.</summary>
		public static void OnLevel(string name, Action setup) { levelSetups[name] = setup; }
		/// <summary>Runs at the start of the frame after this one (a reply that comes over a network); a host call between frames belongs to the coming frame, as a button press does.</summary>
		public static void Later(Action act) { later.Add(new KeyValuePair<int, Action>(FrameCount + 1, act)); }

		// ---- input ----
		public static void SetButton(string name, bool down)
		{
			if (down) { if (!held.ContainsKey(name)) held[name] = FrameCount; }
			else held.Remove(name);
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>Clicks the OnGUI button with this text in the next GUI pass.</summary>
		public static void Click(string text) { clicks.Add(text); }
		/// <summary>Clicks the OnGUI button under this screen point (GUI coordinates) in the next GUI pass.</summary>
		public static void ClickAt(float x, float y) { clicks.Add(new Vector2(x, y)); }
		/// <summary>Types into the OnGUI text field under this point in the next GUI pass.</summary>
		public static void TypeAt(float x, float y, string text) { typed.Add(new KeyValuePair<Vector2, string>(new Vector2(x, y), text)); }
		public static GUIItem Find(string kind, int index = 0) { return Drawn.Where(d => d.Kind == kind).ElementAtOrDefault(index); }

		// ---- physics stand-in: the host delivers contacts ----
		public static void Collide(GameObject a, GameObject b)
		{
			// Both objects get OnCollisionEnter with no collider or Rigidbody needed, whereas
			// Unity sends it only when colliders touch and at least one of them has a Rigidbody.
			Deliver(a, "OnCollisionEnter", new Collision(b));
			Deliver(b, "OnCollisionEnter", new Collision(a));
		}
		public static void Trigger(GameObject a, GameObject b)
		{
			Deliver(a, "OnTriggerEnter", ColliderOf(b));
			Deliver(b, "OnTriggerEnter", ColliderOf(a));
		}
		/// <summary>
		/// An object without a Collider gets one added here so the message has an argument; Unity
		/// sends OnTriggerEnter only between objects that already carry colliders.
		/// </summary>
		static Collider ColliderOf(GameObject g) { return g.GetComponent<Collider>() ?? g.AddComponent<Collider>(); }
		static void Deliver(GameObject g, string message, object arg)
		{
			if (!g || !g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (Runs(mb)) Call(mb, message, new[] { arg });
		}
		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }
		/// <summary>A message to every running script, as Unity and its plug-ins send them.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Scripts()) if (Runs(mb)) Call(mb, message, args);
		}

		// ---- the loop ----
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Seconds(float s) { Frames(Mathf.CeilToInt(s / DeltaTime)); }
		public static void Frame()
		{
			Time.deltaTime = DeltaTime * Time.timeScale;
			List<Action> now = later.Where(l => l.Key <= FrameCount).Select(l => l.Value).ToList();
			later.RemoveAll(l => l.Key <= FrameCount);
			foreach (Action a in now) Guard(a);
			foreach (MonoBehaviour mb in Scripts())
			{
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", new object[0]); }
			}
			// FixedUpdate runs exactly once per Frame here, whereas Unity runs it on its fixed
			// timestep, zero or several times in one rendered frame.
			Phase("FixedUpdate");
			Phase("Update");
			if (OnFrame != null) Guard(OnFrame);
			foreach (Invocation inv in invokes.ToList())
			{
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
				if (inv.mb && inv.mb.gameObject.activeInHierarchy) Call(inv.mb, inv.name, new object[0], true);
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy || co.lastStep == FrameCount || co.waiting is WaitForEndOfFrame) continue;
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done || !c.owner);
			Phase("LateUpdate");
			drawing = new List<GUIItem>();
			GUI.BeginPass();
			Phase("OnGUI");
			Drawn = drawing; drawing = null;
			foreach (Coroutine co in coroutines.Where(c => c.waiting is WaitForEndOfFrame).ToList())
			{
				if (!co.done && co.owner && co.owner.gameObject.activeInHierarchy) Step(co);
			}
			clicks.Clear(); typed.Clear();
			foreach (KeyValuePair<Object, float> d in destroys.ToList())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) LoadLevelNow();
			FrameCount++;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
		}
		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in Scripts()) if (Runs(mb) && mb.started) Call(mb, message, new object[0]);
		}
		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsGenericMethod).ToArray();
				m = all.FirstOrDefault(x => x.GetParameters().Length == args) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			methods[key] = m;
			return m;
		}
		/// <summary>Calls a message on a script; an exception is logged as Unity logs it.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object[] args, bool evenDisabled = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return false;
			if (!mb || !mb.gameObject.activeInHierarchy || (!evenDisabled && !mb.enabled && mb.awoken)) return true;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? new object[0] : args);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}
		/// <summary>Calls a public method of a script as a button would.</summary>
		public static void Press(MonoBehaviour mb, string method) { Call(mb, method, new object[0], true); }

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", new object[0], true);
			if (mb.enabled) Call(mb, "OnEnable", new object[0]);
			Call(mb, "Main", new object[0], true);
		}
		internal static void Activated(GameObject go)
		{
			Walk(go, g =>
			{
				if (!g.activeInHierarchy) return;
				foreach (Component c in g.components.ToList())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (!mb.awoken) Awaken(mb); else if (mb.enabled) Call(mb, "OnEnable", new object[0]);
				}
			});
		}
		internal static void Deactivated(GameObject go)
		{
			Walk(go, g =>
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					mb.coroutines.ForEach(c => c.done = true);
					if (mb.awoken && mb.enabled) CallAlways(mb, "OnDisable");
				}
			});
		}
		/// <summary>Calls a message even on an object being deactivated or destroyed (OnDisable, OnDestroy).</summary>
		static void CallAlways(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			try { m.Invoke(mb, new object[0]); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// ---- Invoke and coroutines ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			invokes.Add(new Invocation { mb = mb, name = name, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name)); }
		internal static bool IsInvoking(MonoBehaviour mb, string name) { return invokes.Any(i => i.mb == mb && i.name == name); }

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = mb, methodName = name };
			co.stack.Push(routine);
			mb.coroutines.Add(co);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static bool Ready(Coroutine co)
		{
			object w = co.waiting;
			if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}
		static void Step(Coroutine co)
		{
			co.lastStep = FrameCount;
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
				co.waiting = y;
				return;
			}
		}

		// ---- destruction and levels ----
		internal static void ScheduleDestroy(Object obj, float at) { destroys.Add(new KeyValuePair<Object, float>(obj, at)); }
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			// Destroying a Transform returns silently here; Unity refuses it and logs an error.
			if (obj is Transform) return;
			Component comp = obj as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				mb.coroutines.ForEach(co => co.done = true);
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", new object[0]);
				CallAlways(mb, "OnDestroy");
			}
			if (!(c is Transform)) c.destroyed = true;
		}
		internal static void LoadLevel(object level) { pendingLevel = level; }
		static void LoadLevelNow()
		{
			object level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
			if (level is int)
			{
				Application.loadedLevel = (int)level;
				Application.loadedLevelName = (int)level < LevelNames.Length ? LevelNames[(int)level] : level.ToString();
			}
			else
			{
				Application.loadedLevelName = (string)level;
				Application.loadedLevel = Array.IndexOf(LevelNames, level);
			}
			Time.timeSinceLevelLoad = 0;
			Log.Add("Level loaded: " + Application.loadedLevelName);
			Action setup;
			if (levelSetups.TryGetValue(Application.loadedLevelName, out setup)) Guard(setup);
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- serialization: new components and clones ----
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType.Assembly == typeof(Host).Assembly) return f.DeclaringType != typeof(Object) && f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(MonoBehaviour) && f.DeclaringType != typeof(Transform);
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f)) yield return f;
				}
			}
		}
		static bool PlainSerializable(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && t.GetConstructor(Type.EmptyTypes) != null;
		}
		/// <summary>As Unity's serializer leaves a script's public fields: no null string, array, list or serializable class.</summary>
		internal static void Serialize(object c)
		{
			if (c is Transform) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null || f.DeclaringType.Assembly == typeof(Host).Assembly) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (PlainSerializable(t)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			// An Object that is neither a GameObject nor a Component comes back as itself, not
			// copied, unlike Unity's Instantiate, which returns a new copy.
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.name = src.name + "(Clone)";
			clone.transform.position = position ?? src.transform.position;
			clone.transform.rotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					foreach (FieldInfo f in Fields(pair.Key.GetType())) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map, 0));
				}
			}
			Walk(clone, g =>
			{
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awaken(c);
			});
			return comp != null ? map[comp] : clone;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.tag = src.tag;
			g.layer = src.layer;
			if (!src.activeSelf) g.SetActive(false);
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}
		static object Map(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Map(e, map, depth + 1));
				return l;
			}
			if (PlainSerializable(t) && depth < 8)
			{
				object n = Activator.CreateInstance(t);
				foreach (FieldInfo f in Fields(t)) f.SetValue(n, Map(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
