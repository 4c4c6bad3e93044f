// Stand-in of the Unity engine: EngineHost, the host/test side of Unity's player (start, frames, scenes, prefabs, taps, touches), and the runtime behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_PersistentDataPath;

		/// <summary>Backs Application.persistentDataPath: env GAME_DATA_PATH, else ./save.</summary>
		public static string PersistentDataPath
		{
			// Unity picks a per-platform user data folder; here it is GAME_DATA_PATH or a save
			// folder under the working directory, chosen on first read and cached.
			get { return s_PersistentDataPath ?? (s_PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save")); }
			set { s_PersistentDataPath = value; }
		}

		/// <summary>Backs Application.internetReachability (off with env GAME_OFFLINE=1).</summary>
		public static bool InternetReachable { get; set; } = Environment.GetEnvironmentVariable("GAME_OFFLINE") != "1";

		public static string ActiveSceneName { get { return Engine.s_ActiveScene; } }

		/// <summary>Forgets every object, scene, resource and the engine state (not the data path).</summary>
		public static void Reset() { Engine.Reset(); InternetReachable = true; }

		public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { Resources.s_Registered[path] = asset; if (asset is GameObject go) Engine.MarkAsset(go); }
		public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.s_Prefabs[path] = build; }

		/// <summary>Sets a field (private, possibly of a base class), as Unity's loader fills serialized fields.</summary>
		public static void Set(object target, string field, object value) { FindField(target.GetType(), field).SetValue(target, value); }
		public static T Get<T>(object target, string field) { return (T)FindField(target.GetType(), field).GetValue(target); }

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) return f;
			}
			throw new ArgumentException("No field '" + name + "' in " + type.FullName);
		}

		/// <summary>Unity's player start: BeforeSceneLoad methods, the first scene, then AfterSceneLoad methods.</summary>
		public static void Start(string firstScene, params Assembly[] gameAssemblies)
		{
			var methods = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
			foreach (Assembly a in gameAssemblies)
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attr != null && m.GetParameters().Length == 0) methods.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, attr.loadType));
					}
				}
			RunInitializers(methods, RuntimeInitializeLoadType.BeforeSceneLoad);
			// Only these two load types run here; Unity also has SubsystemRegistration,
			// AfterAssembliesLoaded and BeforeSplashScreen.
			SceneManager.LoadScene(firstScene);
			RunInitializers(methods, RuntimeInitializeLoadType.AfterSceneLoad);
		}

		static void RunInitializers(List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> methods, RuntimeInitializeLoadType when)
		{
			foreach (var m in methods.Where(p => p.Value == when))
			{
				try { m.Key.Invoke(null, null); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>One frame of 1/30 s.</summary>
		public static void Step() { if (!Engine.s_Quitting) Engine.Frame(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		/// <summary>Steps frames until that much (unscaled) time has passed.</summary>
		public static void Run(float seconds) { RunFrames((int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4)); }

		public static bool Tap(string path) { return Engine.Tap(GameObject.Find(path), path); }
		public static bool Tap(GameObject go) { return Engine.Tap(go, (object)go == null ? "null" : Engine.PathOf(go)); }
		/// <summary>Whether a tap on the object would reach it.</summary>
		public static bool Reachable(GameObject go) { return Engine.Reachable(go); }

		public static void TouchBegin(Vector2 screenPos) { Input.Feed(Input.FeedKind.Begin, screenPos); }
		public static void TouchMove(Vector2 screenPos) { Input.Feed(Input.FeedKind.Move, screenPos); }
		public static void TouchEnd() { Input.Feed(Input.FeedKind.End, Vector2.zero); }
		public static void PressKey(KeyCode k) { Input.s_PendingKeys.Add(k); }

		/// <summary>The app goes to the background (true) or comes back: OnApplicationFocus/OnApplicationPause to active behaviours.</summary>
		public static void Pause(bool paused)
		{
			Engine.s_FrameDepth++;
			try
			{
				foreach (MonoBehaviour m in Engine.ActiveMonos())
				{
					if (paused) Engine.Send(m, "OnApplicationFocus", false);
					Engine.Send(m, "OnApplicationPause", paused);
					if (!paused) Engine.Send(m, "OnApplicationFocus", true);
				}
			}
			finally { Engine.s_FrameDepth--; }
		}

		/// <summary>OnApplicationQuit to all, the quitting flag, then every object destroyed.</summary>
		public static void Quit() { Engine.DoQuit(); }

		/// <summary>Live objects of the loaded scene and DontDestroyOnLoad, in hierarchy order.</summary>
		public static IEnumerable<GameObject> AllObjects() { return Engine.LiveObjects(); }
	}

	/// <summary>The runtime: object registry, activation and messages, coroutines, destroys, scene loads, the frame loop.</summary>
	internal static class Engine
	{
		internal static readonly List<Transform> s_Roots = new List<Transform>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static int s_AssetDepth, s_DeferDepth, s_FrameDepth;
		internal static bool s_Quitting, s_Loading, s_PendingQuit;
		internal static string s_ActiveScene = "";
		static string s_PendingScene;
		static LoadSceneMode s_PendingMode;
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		const double Eps = 1e-5;
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Invocation { public MonoBehaviour Owner; public string Method; public double At; public float Repeat; }

		internal static void Reset()
		{
			foreach (Transform r in s_Roots.ToList())
				foreach (GameObject go in Tree(r.m_GameObject))
				{
					go.m_Destroyed = true;
					foreach (Component c in go.m_Components) c.m_Destroyed = true;
				}
			s_Roots.Clear();
			s_Scenes.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			s_AssetDepth = s_DeferDepth = s_FrameDepth = 0;
			s_Quitting = s_Loading = s_PendingQuit = false;
			s_ActiveScene = "";
			s_PendingScene = null;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			SceneManager.ResetEvents();
		}

		// ---- registry ----

		internal static void Register(Component c) { if (c is Behaviour b) s_Behaviours.Add(b); }

		internal static List<GameObject> Tree(GameObject go)
		{
			var list = new List<GameObject>();
			AddTree(go.transform, list);
			return list;
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children) AddTree(child, list);
		}

		/// <summary>Every live object of the scene and DontDestroyOnLoad, depth-first in hierarchy order (no assets).</summary>
		internal static List<GameObject> LiveObjects()
		{
			var list = new List<GameObject>();
			foreach (Transform r in s_Roots)
				if (!r.m_GameObject.m_IsAsset && !r.m_GameObject.m_Destroyed) AddTree(r, list);
			return list;
		}

		internal static void MarkAsset(GameObject go) { foreach (GameObject g in Tree(go)) g.m_IsAsset = true; }

		internal static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.m_Parent; (object)t != null; t = t.m_Parent) path = t.name + "/" + path;
			return path;
		}

		internal static List<MonoBehaviour> ActiveMonos() { return s_Behaviours.OfType<MonoBehaviour>().Where(Runnable).ToList(); }

		static bool Runnable(Behaviour b) { return !b.m_Destroyed && b.m_IsEnabledState && !b.m_GameObject.m_IsAsset; }

		// ---- activation: Awake, OnEnable, OnDisable as the object's state asks ----

		/// <summary>Brings a component in line with its object's activity and its enabled flag.</summary>
		internal static void Refresh(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject.m_IsAsset) return;
			GameObject go = c.m_GameObject;
			var b = c as Behaviour;
			bool active = go.activeInHierarchy;
			if ((object)b != null && b.m_IsEnabledState && !(active && b.m_Enabled))
			{
				b.m_IsEnabledState = false;
				SendIfMono(b, "OnDisable");
			}
			if (!active)
			{
				if (c is MonoBehaviour m) StopCoroutines(m, r => true);
				return;
			}
			if (s_DeferDepth > 0) return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				SendIfMono(c, "Awake");
			}
			if ((object)b != null && !b.m_IsEnabledState && b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy)
			{
				b.m_IsEnabledState = true;
				SendIfMono(b, "OnEnable");
			}
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject go in Tree(root))
				foreach (Component c in go.m_Components.ToList()) Refresh(c);
		}

		static void CatchUp()
		{
			foreach (Transform r in s_Roots.ToList())
				if (!r.m_GameObject.m_IsAsset && !r.m_GameObject.m_Destroyed) RefreshTree(r.m_GameObject);
		}

		// ---- messages ----

		static object SendIfMono(Component c, string name) { return c is MonoBehaviour m ? Send(m, name) : null; }

		/// <summary>Calls a message (its most-derived declaration, private too); an exception is logged.</summary>
		internal static object Send(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Message(m.GetType(), name + "/" + args.Length, name, args);
			if (mi == null) return null;
			try { return mi.Invoke(m, args); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		static MethodInfo Message(Type type, string key, string name, object[] args)
		{
			if (!s_Messages.TryGetValue(type, out var methods)) s_Messages[type] = methods = new Dictionary<string, MethodInfo>();
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			Type[] types = args.Select(a => a.GetType()).ToArray();
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethod(name, Declared, null, types, null);
			return methods[key] = found;
		}

		/// <summary>Calls a method by name with no argument or the one given (SendMessage, Invoke, StartCoroutine(string)).</summary>
		internal static object CallByName(MonoBehaviour m, string name, object value, out bool found)
		{
			MethodInfo zero = null, one = null;
			for (Type t = m.GetType(); zero == null && one == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Declared))
				{
					if (mi.Name != name) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 0 && zero == null) zero = mi;
					if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = mi;
				}
			MethodInfo best = value == null ? zero ?? one : one ?? zero;
			found = best != null;
			if (best == null) return null;
			ParameterInfo[] p = best.GetParameters();
			object[] args = p.Length == 0 ? new object[0] : new[] { value ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
			try { return best.Invoke(m, args); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour m in go.m_Components.OfType<MonoBehaviour>().ToList())
			{
				if (m.m_Destroyed) continue;
				CallByName(m, name, value, out bool found);
				received |= found;
			}
			return received;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine up to its next yield; a yielded IEnumerator runs nested, at once.</summary>
		static void Advance(Coroutine c)
		{
			while (!c.m_Done && c.m_Stack.Count > 0)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.m_Done) return;
				if (!more) { c.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				if (y is Coroutine other && other.m_Done) continue;
				c.m_Wait = y;
				c.m_YieldFrame = Time.s_FrameCount;
				if (y is WaitForSeconds w) c.m_ResumeAt = Time.s_Time + w.m_Seconds;
				return;
			}
			if (c.m_Done) return;
			Finish(c);
			foreach (Coroutine parent in s_Coroutines.Where(p => !p.m_Done && p.m_Wait == c).ToList())
				if (OwnerAlive(parent)) Advance(parent);
		}

		static void Finish(Coroutine c) { c.m_Done = true; c.m_Stack.Clear(); c.m_Wait = null; }

		static bool OwnerAlive(Coroutine c) { return !c.m_Owner.m_Destroyed && c.m_Owner.m_GameObject.activeInHierarchy; }

		static bool Ready(Coroutine c)
		{
			if (c.m_Wait is WaitForEndOfFrame || c.m_YieldFrame == Time.s_FrameCount) return false;
			if (c.m_Wait is WaitForSeconds) return Time.s_Time >= c.m_ResumeAt - Eps;
			if (c.m_Wait is Coroutine other) return other.m_Done;
			if (c.m_Wait is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToList())
			{
				if (c.m_Done) continue;
				if (!OwnerAlive(c)) { Finish(c); continue; }
				if (endOfFrame ? c.m_Wait is WaitForEndOfFrame : Ready(c)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_Coroutines)
				if (!c.m_Done && ReferenceEquals(c.m_Owner, owner) && which(c)) Finish(c);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToList())
			{
				if (!s_Invokes.Contains(i) || Time.s_Time < i.At - Eps) continue;
				if (i.Repeat > 0) i.At += i.Repeat; else s_Invokes.Remove(i);
				if (i.Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
				CallByName(i.Owner, i.Method, null, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.m_Destroyed) return;
			s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		static void ProcessDestroys()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var due = new List<Object>();
				var later = new List<KeyValuePair<Object, double>>();
				foreach (var p in s_PendingDestroys)
					if (p.Value <= Time.s_Time + Eps) due.Add(p.Key); else later.Add(p);
				if (due.Count == 0) return;
				s_PendingDestroys.Clear();
				s_PendingDestroys.AddRange(later);
				foreach (Object obj in due) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go) DestroyTree(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				DestroyComponents(new List<Component> { c });
				c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_Destroyed = true;
				Resources.Forget(obj);
			}
		}

		static void DestroyTree(GameObject root)
		{
			List<GameObject> tree = Tree(root);
			DestroyComponents(tree.SelectMany(g => g.m_Components).ToList());
			foreach (GameObject g in tree) g.m_Destroyed = true;
			root.transform.Siblings().Remove(root.transform);
		}

		/// <summary>OnDisable for all, then OnDestroy for those that were awake; then they are gone.</summary>
		static void DestroyComponents(List<Component> comps)
		{
			foreach (Component c in comps)
				if (c is Behaviour b && b.m_IsEnabledState)
				{
					b.m_IsEnabledState = false;
					SendIfMono(b, "OnDisable");
				}
			foreach (Component c in comps)
				if (c is MonoBehaviour m)
				{
					StopCoroutines(m, r => true);
					CancelInvokes(m, null);
					if (m.m_Awoken && !m.m_GameObject.m_IsAsset) Send(m, "OnDestroy");
				}
			foreach (Component c in comps) c.m_Destroyed = true;
		}

		// ---- instantiate ----

		sealed class RefComparer : IEqualityComparer<object>
		{
			public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		/// <summary>Copies an object; a GameObject (or a component's GameObject) with its children and components.</summary>
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if ((object)src == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(new RefComparer());
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, src.m_IsAsset);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			if ((object)parent != null)
			{
				s_Roots.Remove(rt);
				rt.m_Parent = parent;
				parent.m_Children.Add(rt);
			}
			if (pos.HasValue) { rt.position = pos.Value; }
			else if ((object)parent == null || worldStays) rt.position = src.transform.position;
			if (s_AssetDepth == 0 && s_DeferDepth == 0) RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			Transform st = src.transform, t = go.transform;
			if (st.GetType() != typeof(Transform)) t = t.ReplaceWith((Transform)Activator.CreateInstance(st.GetType(), true));
			t.CopyLocal(st);
			if ((object)parentCopy != null)
			{
				s_Roots.Remove(t);
				t.m_Parent = parentCopy;
				parentCopy.m_Children.Add(t);
			}
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				go.m_Components.Add(copy);
				Register(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children) CopyTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		/// <summary>Game scripts: the fields Unity serializes (others keep their initial values); engine components: all fields.
		/// References into the copied hierarchy point to the copies; lists, arrays and serializable classes are copied.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool fromAsset)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Declared))
					if (engine || IsSerialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, fromAsset, 0));
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			Type ft = f.FieldType;
			if (typeof(Delegate).IsAssignableFrom(ft) || ft == typeof(object)) return false;
			if (ft.IsGenericType) return ft.GetGenericTypeDefinition() == typeof(List<>);
			return ft.IsValueType || ft == typeof(string) || ft.IsArray || typeof(Object).IsAssignableFrom(ft) || ft.IsSerializable;
		}

		static readonly FieldInfo s_Listeners = typeof(UnityEventBase).GetField("listeners", Declared);

		/// <summary>A fresh event: listeners added at run time are not copied. From a prefab asset, the listeners its builder
		/// wired as method groups of objects (Unity's persistent calls) are kept, retargeted to the copies.</summary>
		static UnityEventBase CloneEvent(UnityEventBase e, Dictionary<object, object> map, bool fromAsset)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
			if (!fromAsset || s_Listeners == null) return copy;
			var to = (List<Delegate>)s_Listeners.GetValue(copy);
			foreach (Delegate d in (List<Delegate>)s_Listeners.GetValue(e))
				if (d.Target is Object target && !d.Method.Name.StartsWith("<"))
					to.Add(Delegate.CreateDelegate(d.GetType(), map.TryGetValue(target, out object mapped) ? mapped : target, d.Method));
			return copy;
		}

		static object CloneValue(object v, Dictionary<object, object> map, bool fromAsset, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (v is UnityEventBase e) return CloneEvent(e, map, fromAsset);
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 10) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, fromAsset, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) list.Add(CloneValue(x, map, fromAsset, depth + 1));
				return list;
			}
			if (t.IsSerializable && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System"))
			{
				object copy = FormatterServices.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Declared))
						f.SetValue(copy, IsSerialized(f) ? CloneValue(f.GetValue(v), map, fromAsset, depth + 1) : f.GetValue(v));
				return copy;
			}
			return v;
		}

		// ---- scenes ----

		internal static void LoadScene(string name, LoadSceneMode mode)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			s_PendingScene = name;
			s_PendingMode = mode;
			// Outside a frame or another load, the scene loads at once, before LoadScene returns;
			// Unity's LoadScene always completes in the next frame. Inside a frame or a load, it
			// waits for the end of the frame.
			if (s_FrameDepth == 0 && !s_Loading) ProcessPendingScene();
		}

		static void ProcessPendingScene()
		{
			for (int guard = 0; s_PendingScene != null && guard < 10; guard++)
			{
				string name = s_PendingScene;
				s_PendingScene = null;
				DoLoadScene(name, s_PendingMode);
			}
		}

		/// <summary>Ends the old scene's objects (not DontDestroyOnLoad ones), builds the new one, then Awake/OnEnable, then sceneLoaded.</summary>
		static void DoLoadScene(string name, LoadSceneMode mode)
		{
			s_Loading = true;
			try
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (Transform r in s_Roots.ToList())
					{
						GameObject go = r.m_GameObject;
						if (!go.m_IsAsset && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
					}
					s_PendingDestroys.RemoveAll(p => p.Key.m_Destroyed);
					s_ActiveScene = name;
					Time.s_LevelLoad = Time.s_Time;
				}
				s_DeferDepth++;
				// Here a scene is its registered builder method, run directly; Unity deserializes
				// the scene's saved objects. Awake and OnEnable are held back by the defer depth
				// until the whole builder has run.
				try { s_Scenes[name](); }
				catch (Exception e) { Debug.LogException(e); }
				finally { s_DeferDepth--; }
				if (s_DeferDepth == 0) CatchUp();
				try { SceneManager.OnLoaded(new Scene(name), mode); }
				catch (Exception e) { Debug.LogException(e); }
			}
			finally { s_Loading = false; }
		}

		/// <summary>Builds a registered prefab as an asset: in no scene, no messages.</summary>
		internal static GameObject BuildPrefab(Func<GameObject> build)
		{
			s_AssetDepth++;
			s_DeferDepth++;
			try
			{
				GameObject go = build();
				if ((object)go != null) MarkAsset(go);
				return go;
			}
			finally { s_AssetDepth--; s_DeferDepth--; }
		}

		// ---- frame ----

		internal static void Frame()
		{
			s_FrameDepth++;
			try
			{
				Input.BeginFrame();
				Time.Advance();
				List<MonoBehaviour> monos = s_Behaviours.OfType<MonoBehaviour>().ToList();
				foreach (MonoBehaviour m in monos)
					if (Runnable(m) && !m.m_Started)
					{
						m.m_Started = true;
						if (Send(m, "Start") is IEnumerator routine) StartCoroutine(m, routine, "Start");
					}
				// FixedUpdate runs exactly once per frame here, before Update; Unity runs it zero
				// or more times a frame, once for each fixed time step that has elapsed.
				foreach (MonoBehaviour m in monos) if (Runnable(m) && m.m_Started) Send(m, "FixedUpdate");
				foreach (MonoBehaviour m in monos) if (Runnable(m) && m.m_Started) Send(m, "Update");
				RunCoroutines(false);
				RunInvokes();
				foreach (Behaviour b in s_Behaviours.ToList())
					if (Runnable(b))
					{
						try { b.EngineUpdate(); }
						catch (Exception e) { Debug.LogException(e); }
					}
				foreach (MonoBehaviour m in monos) if (Runnable(m) && m.m_Started) Send(m, "LateUpdate");
				RunCoroutines(true);
				ProcessDestroys();
				ProcessPendingScene();
				if (s_PendingQuit) DoQuit();
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
				s_Coroutines.RemoveAll(c => c.m_Done);
			}
			finally { s_FrameDepth--; }
		}

		internal static void Quit()
		{
			if (s_FrameDepth > 0) s_PendingQuit = true;
			else DoQuit();
		}

		internal static void DoQuit()
		{
			s_PendingQuit = false;
			if (s_Quitting) return;
			foreach (MonoBehaviour m in ActiveMonos()) Send(m, "OnApplicationQuit");
			s_Quitting = true;
			foreach (Transform r in s_Roots.ToList())
				if (!r.m_GameObject.m_IsAsset) DestroyNow(r.m_GameObject);
		}

		// ---- taps ----

		/// <summary>Active and interactable, the nearest GraphicRaycaster above enabled, and not covered by a panel.</summary>
		internal static bool Reachable(GameObject go)
		{
			// Reachability is decided from the hierarchy, flags and canvas order alone, with no
			// screen position; Unity raycasts from the touch point.
			if ((object)go == null || go.m_Destroyed || go.m_IsAsset || !go.activeInHierarchy) return false;
			GameObject target = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) ?? go;
			var selectable = target.GetComponent<Selectable>();
			if (selectable != null && !(selectable.isActiveAndEnabled && selectable.IsInteractable())) return false;
			// With no GraphicRaycaster on go or above it, the tap still passes; in Unity, UI
			// without a graphic raycaster is never hit by pointer events.
			if (!RaycasterEnabled(go.transform, true)) return false;
			List<GameObject> order = LiveObjects();
			int index = order.IndexOf(go);
			int sorting = SortingOrder(go.transform);
			for (int i = 0; i < order.Count; i++)
			{
				// The topmost raycast target under the finger takes the tap: a full-screen panel drawn above covers go.
				Graphic panel = order[i].GetComponent<Graphic>();
				// Only raycast-target graphics stretched over the whole screen count as covering;
				// Unity's raycaster tests every graphic under the touch point, whatever its size.
				if (panel == null || !panel.isActiveAndEnabled || !panel.raycastTarget || !FullScreen(panel.transform)) continue;
				int panelSorting = SortingOrder(panel.transform);
				if ((panelSorting > sorting || (panelSorting == sorting && i > index)) && RaycasterEnabled(panel.transform, false)) return false;
			}
			return true;
		}

		/// <summary>The nearest GraphicRaycaster on the object or above it is enabled, and so is its canvas (none: whenNone).</summary>
		static bool RaycasterEnabled(Transform from, bool whenNone)
		{
			for (Transform t = from; (object)t != null; t = t.m_Parent)
			{
				var raycaster = t.m_GameObject.GetComponent<GraphicRaycaster>();
				if (raycaster == null) continue;
				var canvas = t.m_GameObject.GetComponent<Canvas>();
				return raycaster.enabled && (canvas == null || canvas.enabled);
			}
			return whenNone;
		}

		/// <summary>The sorting order of the outermost canvas above the object (nested canvases draw within it).</summary>
		static int SortingOrder(Transform from)
		{
			int order = 0;
			for (Transform t = from; (object)t != null; t = t.m_Parent)
			{
				var canvas = t.m_GameObject.GetComponent<Canvas>();
				if (canvas != null) order = canvas.sortingOrder;
			}
			return order;
		}

		/// <summary>Stretched over its parent, and so every rect up to its canvas: the whole screen.</summary>
		static bool FullScreen(Transform from)
		{
			for (Transform t = from; (object)t != null && t.m_GameObject.GetComponent<Canvas>() == null; t = t.m_Parent)
			{
				var rect = t as RectTransform;
				if ((object)rect == null || rect.anchorMin != Vector2.zero || rect.anchorMax != new Vector2(1f, 1f)) return false;
			}
			return true;
		}

		/// <summary>A UI tap: reaches an active object whose Selectable is interactable under an enabled GraphicRaycaster
		/// and no open popup's panel; then pointer enter, down, up, click, exit, as the touch input module sends them.</summary>
		internal static bool Tap(GameObject go, string path)
		{
			bool reached = Reachable(go);
			if (!reached)
			{
				Debug.Log("tap " + path + ": not reachable");
				return false;
			}
			// The tap is sent at once, between frames; Unity's input module sends it from the
			// event system's Update. Raising the frame depth makes any scene load or quit it asks
			// for wait until the end of the next frame.
			s_FrameDepth++;
			try
			{
				var data = new PointerEventData(EventSystem.current);
				List<GameObject> over = new List<GameObject>();
				for (Transform t = go.transform; (object)t != null; t = t.m_Parent) over.Add(t.m_GameObject);
				foreach (GameObject g in over) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerEnterHandler);
				GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
				if ((object)pressed != null)
				{
					ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
					if (ReferenceEquals(pressed, ExecuteEvents.GetEventHandler<IPointerClickHandler>(go)))
						ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
				}
				foreach (GameObject g in over) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
			}
			finally { s_FrameDepth--; }
			return true;
		}
	}
}
