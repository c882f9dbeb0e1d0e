// Stand-in for the Unity engine core: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, Time, attributes, and the frame loop, messages, Invoke, Instantiate and scenes behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		// As Unity: a destroyed object compares equal to null and is false.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);
		/// <summary>
		/// Destruction takes effect at once here and sends no OnDestroy, while Unity waits until
		/// the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectOfType<T>();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components) : this(name, true, Array.IndexOf(components ?? Type.EmptyTypes, typeof(RectTransform)) >= 0)
		{
			foreach (Type t in components ?? Type.EmptyTypes)
				AddComponent(t);
		}

		internal GameObject(string name, bool active, bool rect)
		{
			this.name = name;
			this.active = active;
			transform = rect ? new RectTransform() : new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component c = Add(componentType);
			if (c is MonoBehaviour b && activeInHierarchy)
				Engine.Wake(b);
			return c;
		}

		// Adds without sending messages; null serializable fields are filled as Unity's serializer does.
		internal Component Add(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(transform))
					throw new InvalidOperationException("Make the GameObject with typeof(RectTransform) to give it a RectTransform.");
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			Engine.FillNulls(c, 0);
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.behaviours.Add(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// Itself, then its active children depth first.
		public T GetComponentInChildren<T>()
		{
			// Its own component is returned even while this object is inactive, which Unity does
			// not do.
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children)
			{
				if (!child.gameObject.active)
					continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		/// <summary>
		/// A name that no script on the object declares is ignored silently here, while Unity's
		/// default options log an error.
		/// </summary>
		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner.name; set => owner.name = value; }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
	}

	// No rotation or scale is inherited: position = parent's position + localPosition.
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		[field: SerializeField] public Vector3 localPosition { get; set; }
		[field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;
		[field: SerializeField] public Vector3 localEulerAngles { get; set; }

		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent is null ? value : value - _parent.position;
		}

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent))
				return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			Detach();
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = world;
			Engine.ActiveChanged(gameObject, was);
		}

		internal void Detach()
		{
			_parent?.children.Remove(this);
			_parent = null;
		}

		// A direct child by name ('/' separates the names of a path).
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t is null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string n) => Find(n);

		/// <summary>
		/// Adds straight to localPosition with no regard to rotation, while Unity moves along the
		/// object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) => localPosition += translation;

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	// anchoredPosition is kept in step with localPosition x and y.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour b && !destroyed)
				{
					if (!value)
						Engine.Disable(b);
					else if (gameObject.activeInHierarchy)
						Engine.Wake(b);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableSent, started;

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0, false);
		/// <summary>
		/// A repeat rate of zero or less is accepted and then fires every frame, while Unity
		/// rejects a rate that small with an error.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate, true);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// A fixed sixtieth of a second scaled by timeScale, while Unity measures the real length
		/// of each frame.
		/// </summary>
		public static float deltaTime => timeScale / 60f;
		public static float time => (float)Engine.time;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspectorAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenuAttribute : Attribute
	{
		public readonly string menuItem;
		public ContextMenuAttribute(string itemName) { menuItem = itemName; }
	}

	// The engine's static state: live objects, frames, messages, Invokes, Instantiate and scenes.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static double time;
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		class Pending
		{
			public MonoBehaviour target;
			public string name;
			public double due;
			public float rate;
			public bool repeat, done;
		}

		// The live root GameObjects in creation order.
		public static IEnumerable<GameObject> Roots => objects.Where(o => !o.destroyed && o.transform.parent is null).ToArray();

		// Per frame: time advances; Start for behaviours not started yet; Update; due Invokes; LateUpdate.
		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				time += Time.deltaTime;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && IsLive(b))
					{
						b.started = true;
						Send(b, "Start");
					}
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.started && IsLive(b))
						Send(b, "Update");
				RunInvokes();
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.started && IsLive(b))
						Send(b, "LateUpdate");
			}
		}

		// Destroys every live object and pending Invoke, sets timeScale back to 1 and rereads PlayerPrefs.
		public static void NewScene()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			Time.timeScale = 1;
			PlayerPrefs.Reload();
		}

		static bool IsLive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		internal static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.enabled))
							return t;
			return null;
		}

		// ---- Messages ----

		// The named method, public or private, declared on the script's class or a base class.
		static MethodInfo Method(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == parameters);
				methods[key] = m;
			}
			return m;
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = Method(b.GetType(), message, 0);
			if (m != null)
				Call(b, m, null);
		}

		// As Unity, an exception in a script is logged and the engine goes on.
		static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(b.GetType().Name + "." + m.Name + ": " + e.InnerException);
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = (hasValue ? Method(b.GetType(), name, 1) : null) ?? Method(b.GetType(), name, 0);
				if (m != null && !b.destroyed)
					Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		// ---- Activation ----

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (!was && now)
				Activate(go);
			else if (was && !now)
				Deactivate(go);
		}

		// Per object, Awake then OnEnable for each behaviour; the parent before its children.
		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (c is MonoBehaviour b && !b.destroyed)
					Wake(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Activate(child.gameObject);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (!b.enableSent && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
			{
				b.enableSent = true;
				Send(b, "OnEnable");
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
					Disable(b);
			foreach (Transform child in go.transform.children.ToArray())
				Deactivate(child.gameObject);
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.enableSent)
				return;
			b.enableSent = false;
			Send(b, "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				Deactivate(go);
				go.transform.Detach();
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				// A Transform is skipped silently here, while Unity logs an error for it.
				if (c is Transform)
					return;
				if (c is MonoBehaviour b)
					Disable(b);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate, bool repeat)
		{
			invokes.Add(new Pending { target = b, name = name, due = time + delay, rate = rate, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (Pending p in invokes)
				if (ReferenceEquals(p.target, b) && (name == null || p.name == name))
					p.done = true;
			invokes.RemoveAll(p => p.done);
		}

		// Due Invokes in time order; each fires at most once a frame.
		static void RunInvokes()
		{
			foreach (Pending p in invokes.Where(p => p.due <= time + 1e-6).OrderBy(p => p.due).ToArray())
			{
				if (p.done || p.target.destroyed)
					continue;
				if (p.repeat)
					p.due += p.rate;
				else
					p.done = true;
				// A method name that is not found is skipped without a message, while Unity logs
				// that the method could not be called.
				MethodInfo m = Method(p.target.GetType(), p.name, 0);
				if (m != null)
					Call(p.target, m, null);
			}
			invokes.RemoveAll(p => p.done || p.target.destroyed);
		}

		// ---- Instantiate ----

		// Copies the original's whole hierarchy, built inactive; then fields are copied as Unity serializes
		// them and the copy's activeSelf is set like the original's, so Awake and OnEnable see the fields.
		internal static Object Instantiate(Object original, Transform parent)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c)
					CopyFields(c, pair.Value, map, 0);
			if (parent is null)
				copy.transform.localPosition = src.transform.position;
			else
				copy.transform.SetParent(parent, false);
			copy.SetActive(src.activeSelf);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null)
			{
				dst.transform.SetParent(parent, false);
				dst.active = src.active;
			}
			foreach (Component c in src.components)
				if (!(c is Transform))
					map[c] = dst.Add(c.GetType());
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		// Unity's serialized fields: public or [SerializeField], not [NonSerialized], of a serializable type.
		static FieldInfo[] SerializedFields(Type type)
		{
			if (!fields.TryGetValue(type, out FieldInfo[] list))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				var found = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					found.AddRange(t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)));
				fields[type] = list = found.ToArray();
			}
			return list;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (IsList(t))
				return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		// A reference into the copied hierarchy points into the copy; other Objects stay; lists, arrays
		// and [Serializable] classes are new.
		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return Empty(type, depth);
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is string || type.IsValueType)
				return value;
			if (value is Array array)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
				return copy;
			}
			if (IsList(type))
			{
				Type element = type.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, element, map, depth));
				return copy;
			}
			if (depth >= 10)
				return null;
			object result = New(type);
			CopyFields(value, result, map, depth + 1);
			return result;
		}

		// What Unity's serializer puts where a field is null: "", an empty list or array, a new plain object.
		static object Empty(Type type, int depth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (IsList(type))
				return Activator.CreateInstance(type);
			if (typeof(Object).IsAssignableFrom(type) || depth >= 10)
				return null;
			object result = New(type);
			FillNulls(result, depth + 1);
			return result;
		}

		internal static void FillNulls(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
				if (f.GetValue(target) == null)
					f.SetValue(target, Empty(f.FieldType, depth));
		}
	}
}
