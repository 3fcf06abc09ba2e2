// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, Transform): plain objects whose
// life cycle, messages and coroutines are run by UnityStub.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
	/// <summary>
	/// Each GameObject owns its Transform and component list, and a Component reaches everything
	/// through its GameObject. Changes of activity, new components and destruction are passed to
	/// UnityStub.Engine, which decides when life-cycle methods run.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>A deep copy of the object and its children; references inside the copied hierarchy point at the copies.</summary>
		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, isTemplate;
		readonly Transform trans;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			isTemplate = template;
			trans = new Transform();
			Attach(trans);
			if (!template) Engine.roots.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>Unity 3: each object has its own flag; SetActiveRecursively sets the children too.</summary>
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				Engine.ActiveChanged(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in trans.Children()) child.gameObject.SetActiveRecursively(state);
		}

		void Attach(Component c) { c.go = this; components.Add(c); }
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		internal IEnumerable<Component> Components() { return components.ToArray(); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(new[] { this }, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = trans; t != null; t = t.parent) chain.Add(t.gameObject);
			Messages.Send(chain, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(Engine.Tree(this), methodName, value, options);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, startCalled;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Animation animation { get { return go.animation; } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it calls neither OnEnable nor OnDisable, unlike Unity, which
		/// calls them when a Behaviour's enabled changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		// By name, so StopCoroutine can find it again.
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Messages.Find(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>World position = parent's world position + local position; rotation and scale are stored, not composed.</summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 local;
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentT == null ? local : parentT.position + local; }
			set { local = parentT == null ? value : value - parentT.position; }
		}
		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>Parenting keeps the world position.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(parentT, value)) return;
				Vector3 world = position;
				SetParentKeepLocal(value);
				position = world;
			}
		}
		internal void SetParentKeepLocal(Transform value)
		{
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(go);
			parentT = value;
			if (value != null) value.children.Add(this);
			else if (!go.isTemplate) Engine.roots.Add(go);
		}
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		internal List<Transform> Children() { return new List<Transform>(children); }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string childName)
		{
			// Only a direct child with exactly this name is found, so a path such as "a/b" gives
			// null, while Unity's Transform.Find follows such paths.
			foreach (Transform c in children) if (c.name == childName) return c;
			return null;
		}
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		/// <summary>
		/// Adds straight to the local position, ignoring rotation and scale, while Unity's default
		/// Space.Self moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { local += translation; }
		/// <summary>
		/// relativeTo is ignored and axis times angle is added to the Euler angles, while Unity
		/// turns the rotation about the axis in the given space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { eulerAngles += axis * angle; }
	}
}
