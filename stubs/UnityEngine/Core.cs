// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour with its life cycle and coroutines, and the inspector attributes.
// Only what the game's scripts use; the frame loop itself is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public enum Space { World, Self }

	public class Object
	{
		string _name;
		public virtual string name { get => _name; set => _name = value; }
		/// <summary>
		/// An object tests false here only when it is null, while in Unity a destroyed object also
		/// tests false.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = Host.CloneTree(go, null, map);
			Host.Wake(copy);
			return (T)map[original];
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Host.Register(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)_components[0];
		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			Host.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			if (!Host.Building && activeInHierarchy && c is MonoBehaviour mb) Host.WakeBehaviour(mb);
			return c;
		}

		public T GetComponent<T>() where T : class => _components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : class => _components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			var list = new List<T>();
			Collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject._components.OfType<T>());
			foreach (Transform child in t._children) Collect(child, list, includeInactive);
		}
		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t._parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Calls the method on every behaviour of this object, private ones too; says so,
		/// as Unity logs it, when none has it.</summary>
		public void SendMessage(string methodName) => SendMessage(methodName, null, true);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, false);
		void SendMessage(string methodName, object value, bool noArg)
		{
			if (!Send(methodName, value, noArg)) Host.Write($"SendMessage {methodName} has no receiver on {name}");
		}
		internal bool Send(string methodName, object value, bool noArg)
		{
			bool received = false;
			foreach (var mb in _components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Host.FindMethod(mb.GetType(), methodName, noArg ? 0 : 1);
				if (m == null && noArg) m = Host.FindMethod(mb.GetType(), methodName, 1);
				if (m == null) continue;
				received = true;
				Type type = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
				object[] args = type == null ? null : new[] { value == null ? Host.DefaultOf(type) : value is IConvertible && type.IsPrimitive ? Convert.ChangeType(value, type) : value };
				object result = Host.Call(mb, m, args);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			return received;
		}

		/// <summary>
		/// Only whole names are matched here, while Unity's GameObject.Find also accepts a
		/// slash-separated path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public override string name { get => _gameObject.name; set => _gameObject.name = value; }
		public bool CompareTag(string t) => _gameObject.tag == t;
		public T GetComponent<T>() where T : class => _gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() where T : class => _gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);
		internal Component ShallowCopy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && _gameObject.activeInHierarchy && !Host.Building) Host.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnableCalled;

		/// <summary>
		/// The routine starts here even on an inactive object, while Unity refuses that and logs an
		/// error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.Coroutines.Add(c);
			Host.Advance(c);
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Host.Coroutines) if (c.owner == this && c.stack.Contains(routine)) c.done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in Host.Coroutines) if (c.owner == this) c.done = true;
		}
		/// <summary>
		/// The message goes to the host's log with a "print: " prefix, while Unity passes it to
		/// Debug.Log.
		/// </summary>
		public static void print(object message) => Host.Write("print: " + message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int yieldFrame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame { }

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			bool was = _gameObject.activeInHierarchy;
			_parent?._children.Remove(this);
			_parent = newParent;
			newParent?._children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			Host.ActiveChanged(_gameObject, was);
		}
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
	}
}
