// Stand-in for the part of the Unity player that runs a game: the scene registry, the frame loop
// (FixedUpdate, Update, coroutines, animation events, end of frame), the life cycle calls, input
// set by the host, and a log of what a player would see or hear. Not Unity's API: the host
// program (example/) and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<(float time, Animator animator, string method)> _events = new List<(float, Animator, string)>();
		static string _pendingScene;
		static AsyncOperation _pendingOperation;
		internal static bool Building;
		internal static int Frame;
		internal static KeyCode? KeyDownThisFrame;
		internal static int? MouseUpThisFrame;

		public static readonly List<string> Log = new List<string>();
		public static string PlayerPrefsPath { get => PlayerPrefs._path; set { PlayerPrefs._path = value; PlayerPrefs._values = null; } }
		public static bool HasQuit { get; private set; }
		public static IEnumerable<GameObject> Objects => _objects;
		public static string CurrentScene { get; private set; }

		public static void Write(string line) => Log.Add(line);
		public static List<string> TakeLog() { var lines = Log.ToList(); Log.Clear(); return lines; }

		public static void Reset()
		{
			_objects.Clear(); _scenes.Clear(); Coroutines.Clear(); _events.Clear(); Log.Clear();
			_pendingScene = null; Building = false; Frame = 0; HasQuit = false; CurrentScene = null;
			KeyDownThisFrame = null; MouseUpThisFrame = null; Input.mousePosition = Vector3.zero; Input.acceleration = Vector3.zero;
			Time.timeScale = 1; PlayerPrefs._values = null; Lean.Touch.LeanTouch.Clear(); Exceptions.Clear(); Notifications.LocalNotifications.Scheduled.Clear();
		}

		public static void RegisterScene(string name, Action build) => _scenes[name] = build;

		public static void LoadScene(string name)
		{
			// Unloading sends only OnDisable to the old scene's behaviours and ends their
			// coroutines. Unlike Unity, which also calls OnDestroy on objects it unloads, this
			// unload calls no OnDestroy.
			foreach (var go in _objects.ToList()) if (go.transform._parent == null && go.activeInHierarchy) Deactivate(go);
			_objects.Clear(); Coroutines.Clear(); _events.Clear();
			CurrentScene = name;
			Building = true;
			try { _scenes[name](); }
			finally { Building = false; }
			foreach (var go in _objects.ToList()) if (go.activeInHierarchy) foreach (var mb in go._components.OfType<MonoBehaviour>().ToList()) WakeBehaviour(mb);
		}
		internal static AsyncOperation LoadSceneAsync(string name)
		{
			_pendingScene = name;
			return _pendingOperation = new AsyncOperation();
		}

		public static void KeyDown(KeyCode key) => KeyDownThisFrame = key;
		public static void MouseUp(int button) => MouseUpThisFrame = button;
		public static void Focus(bool focus) => Broadcast("OnApplicationFocus", focus);
		public static void Pause(bool pause) => Broadcast("OnApplicationPause", pause);
		public static void Quit() { if (HasQuit) return; Broadcast("OnApplicationQuit", null); HasQuit = true; }
		static void Broadcast(string method, object arg)
		{
			foreach (var go in _objects.ToList()) if (go.activeInHierarchy) go.Send(method, arg, arg == null);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !HasQuit; i++) StepOne();
		}
		static void StepOne()
		{
			Frame++;
			// Each stepped frame moves Time.time on by exactly one fixedDeltaTime and runs
			// FixedUpdate exactly once. In Unity, frame length varies and FixedUpdate can run zero
			// or several times in one frame. Here, frame n always sits at n fixed steps.
			Time.time = Frame * Time.fixedDeltaTime;
			var live = Behaviours().ToList();
			foreach (var mb in live) if (!mb._started && mb.isActiveAndEnabled) { mb._started = true; Invoke(mb, "Start"); }
			foreach (var mb in live) if (mb.isActiveAndEnabled) Invoke(mb, "FixedUpdate");
			foreach (var mb in live) if (mb.isActiveAndEnabled) Invoke(mb, "Update");
			foreach (var c in Coroutines.ToList())
				if (!c.done && c.yieldFrame < Frame && (c.waitFor == null || c.waitFor is float t && Time.time >= t - 1e-4f)) Advance(c);
			foreach (var e in _events.Where(e => e.time <= Time.time + 1e-4f).ToList())
			{
				_events.Remove(e);
				if (e.animator.isActiveAndEnabled) e.animator.gameObject.SendMessage(e.method);
			}
			foreach (var c in Coroutines.ToList()) if (!c.done && c.waitFor is WaitForEndOfFrame) Advance(c);
			Coroutines.RemoveAll(c => c.done);
			KeyDownThisFrame = null; MouseUpThisFrame = null;
			// A scene asked for through LoadSceneAsync is built whole at the end of the next
			// stepped frame, after this frame's input is cleared, and only then is its operation
			// marked done. Unity instead loads such a scene in the background over several frames.
			if (_pendingScene != null)
			{
				string name = _pendingScene; _pendingScene = null;
				LoadScene(name);
				_pendingOperation.isDone = true;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() => _objects.SelectMany(g => g._components.OfType<MonoBehaviour>());

		internal static void Advance(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done && c.stack.Count > 0)
			{
				if (!c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex, c.owner, "coroutine"); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.yieldFrame = Frame;
				if (y is WaitForSeconds w) c.waitFor = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) c.waitFor = y;
				return;
			}
			c.done = true;
		}

		internal static void Register(GameObject go) => _objects.Add(go);

		internal static void Wake(GameObject root)
		{
			if (Building || !root.activeInHierarchy) return;
			foreach (var t in Tree(root.transform)) if (t.gameObject.activeInHierarchy) foreach (var mb in t.gameObject._components.OfType<MonoBehaviour>().ToList()) WakeBehaviour(mb);
		}
		internal static void WakeBehaviour(MonoBehaviour mb)
		{
			if (!mb._awoken) { mb._awoken = true; Invoke(mb, "Awake"); }
			if (mb.enabled && !mb._onEnableCalled && mb.gameObject.activeInHierarchy) { mb._onEnableCalled = true; Invoke(mb, "OnEnable"); }
		}
		static void Deactivate(GameObject root)
		{
			foreach (var t in Tree(root.transform))
				foreach (var mb in t.gameObject._components.OfType<MonoBehaviour>().ToList())
				{
					Disable(mb);
					foreach (var c in Coroutines) if (c.owner == mb) c.done = true;
				}
		}
		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (Building || was == go.activeInHierarchy) return;
			if (was) Deactivate(go); else Wake(go);
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabled) WakeBehaviour(mb);
			else Disable(mb);
		}
		static void Disable(MonoBehaviour mb)
		{
			if (mb._onEnableCalled) { mb._onEnableCalled = false; Invoke(mb, "OnDisable"); }
		}
		static IEnumerable<Transform> Tree(Transform t)
		{
			yield return t;
			foreach (var child in t._children.ToList()) foreach (var d in Tree(child)) yield return d;
		}

		internal static void ScheduleEvents(Animator animator, List<(float, string)> events)
		{
			foreach (var (seconds, method) in events) _events.Add((Time.time + seconds, animator, method));
		}

		/// <summary>Deep copy of a hierarchy; references into the copied hierarchy point at the copies.</summary>
		internal static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			bool building = Building;
			Building = true;
			var copies = new List<Component>();
			GameObject copy = CopyObject(original, parent, map, copies);
			foreach (var c in copies) Remap(c, map);
			Building = building;
			return copy;
		}
		static GameObject CopyObject(GameObject original, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			var go = new GameObject(original.name + (parent == null ? "(Clone)" : "")) { tag = original.tag, _activeSelf = original._activeSelf };
			Transform from = original.transform, t = go.transform;
			t.localPosition = from.localPosition; t.localRotation = from.localRotation; t.localScale = from.localScale;
			t._parent = parent;
			parent?._children.Add(t);
			map[original] = go;
			map[from] = t;
			foreach (var c in original._components.Skip(1))
			{
				Component copy = c.ShallowCopy();
				copy._gameObject = go;
				if (copy is MonoBehaviour mb) { mb._awoken = mb._started = mb._onEnableCalled = false; }
				go._components.Add(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in original.transform._children) CopyObject(child.gameObject, go.transform, map, copies);
			return go;
		}
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
					else if (v is Array a)
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
						f.SetValue(c, copy);
					}
				}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (_methods.TryGetValue((type, name, parameters), out var m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
			return _methods[(type, name, parameters)] = m;
		}
		static void Invoke(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			if (Call(mb, m, null) is IEnumerator routine) mb.StartCoroutine(routine);
		}
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException, mb, m.Name); return null; }
		}
		static void Report(Exception ex, MonoBehaviour mb, string where)
		{
			Write($"exception {ex.GetType().Name} in {mb.GetType().Name}.{where} ({mb.name}): {ex.Message}");
			Exceptions.Add(ex);
		}
		/// <summary>Exceptions the game's code threw (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
	}
}
