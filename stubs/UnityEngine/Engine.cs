// Stand-in for the Unity engine's player loop: keeps the scene's objects, runs their life cycle, messages, coroutines and
// frames, loads scenes through the builders the player registers, and prints what the player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace UnityStub
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		/// <summary>Where printed lines go (the console by default).</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Exceptions thrown by scripts, printed and kept (as Unity logs them and goes on).</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Scene builders by scene name: each builds the objects the scene file would hold.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
		static bool building, inFrame;
		static string pendingLevel;
		static int frameCount;
		internal static double time, realTime;

		public static void Print(string text)
		{
			Output(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + text);
		}

		internal static void Error(Exception e)
		{
			Error(e.GetType().Name + ": " + e.Message + " " + FirstFrame(e));
		}

		/// <summary>An error line, printed and kept.</summary>
		internal static void Error(string text)
		{
			Errors.Add(text);
			Print("error: " + text);
		}

		static string FirstFrame(Exception e)
		{
			string trace = e.StackTrace ?? string.Empty;
			int end = trace.IndexOf('\n');
			return (end < 0 ? trace : trace.Substring(0, end)).Trim();
		}

		/// <summary>Destroys everything, kept objects too, and starts the clock and the settings afresh.</summary>
		public static void Reset()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear();
			routines.Clear();
			destroyQueue.Clear();
			Errors.Clear();
			pendingLevel = null;
			building = inFrame = false;
			time = realTime = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.touches = new Touch[0];
			Input.acceleration = new Vector3(0, 0, -1);
			AudioListener.volume = 1f;
			Settings.Read();
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Services.Reset();
		}

		/// <summary>Loads at once: what is not kept with DontDestroyOnLoad goes, then the scene's builder runs.</summary>
		public static void LoadLevel(string name)
		{
			Action builder;
			if (!Scenes.TryGetValue(name, out builder))
			{
				Error("scene " + name + " is not in the build");
				return;
			}
			Print("load scene " + name);
			foreach (GameObject go in roots.ToArray()) if (!go.kept) DestroyNow(go);
			building = true;
			try { builder(); }
			finally { building = false; }
			foreach (GameObject go in roots.ToArray()) Awaken(go);
		}

		internal static void RequestLoad(string name)
		{
			if (inFrame) pendingLevel = name; else LoadLevel(name);
		}

		/// <summary>One frame of 1/30 s of real time: Start, Update, coroutines, then destroys and a pending load.</summary>
		public static void Frame()
		{
			inFrame = true;
			try
			{
				frameCount++;
				realTime += FrameTime;
				Time.deltaTime = FrameTime * Time.timeScale;
				time += Time.deltaTime;
				List<Behaviour> live = LiveBehaviours();
				foreach (Behaviour b in live)
					if (!b.startCalled && Live(b)) { b.startCalled = true; Call(b, "Start"); }
				foreach (Behaviour b in live)
					if (b.startCalled && Live(b)) Call(b, "Update");
				StepRoutines();
			}
			finally { inFrame = false; }
			foreach (UnityEngine.Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>A GameObject by name or "a/b" path, inactive ones included.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Tree(root))
				{
					if (go.name != parts[0]) continue;
					Transform t = go.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null) return t.gameObject;
				}
			return null;
		}

		/// <summary>A message to every live object, as the engine sends OnApplicationPause and OnApplicationQuit.</summary>
		public static void SendToAll(string method, object arg)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) all.AddRange(Tree(root));
			Messages.Send(all, method, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A template object outside the scene, with no life cycle: a prefab.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		internal static List<GameObject> Tree(GameObject top)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(top, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.Children()) AddTree(child.gameObject, list);
		}

		internal static bool InScene(GameObject go)
		{
			return !go.destroyed && roots.Contains(go.transform.root.gameObject);
		}

		static bool Live(Component c) { return !c.destroyed && c.go.activeSelf && !c.go.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled); }

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Tree(root))
					if (go.activeSelf)
						foreach (Component c in go.Components())
						{
							Behaviour b = c as Behaviour;
							if (b != null && b.awoken && Live(b)) list.Add(b);
						}
			return list;
		}

		static void Awaken(GameObject top)
		{
			foreach (GameObject go in Tree(top))
				if (go.activeSelf && !go.destroyed)
					foreach (Component c in go.Components()) AwakeComponent(c);
		}

		static void AwakeComponent(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			// OnEnable runs even when a Behaviour's enabled flag is false, while Unity still calls
			// Awake on a disabled script but not OnEnable.
			if (!c.destroyed && c.go.activeSelf) Call(c, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			if (!building && c.go.activeSelf && InScene(c.go)) AwakeComponent(c);
		}

		internal static void Instantiated(GameObject clone)
		{
			if (!building) Awaken(clone);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (building || !InScene(go)) return;
			foreach (Component c in go.Components())
			{
				if (go.activeSelf)
				{
					if (!c.awoken) AwakeComponent(c);
					else Call(c, "OnEnable");
				}
				else if (c.awoken) Call(c, "OnDisable");
			}
		}

		internal static void Destroy(UnityEngine.Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (inFrame) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
			else DestroyNow(obj);
		}

		static void DestroyNow(UnityEngine.Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				if (go.activeSelf) foreach (Component c in go.Components()) if (c.awoken) Call(c, "OnDisable");
				if (go.transform.parent != null) go.transform.SetParentKeepLocal(null);
				roots.Remove(go);
				// No OnDestroy is ever called here, unlike Unity, which calls OnDestroy on
				// destroyed scripts that had been awoken.
				foreach (Component c in go.Components()) c.destroyed = true;
				go.destroyed = true;
			}
			else if (comp != null)
			{
				if (comp.awoken && comp.go.activeSelf) Call(comp, "OnDisable");
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			}
			else obj.destroyed = true;
		}

		/// <summary>Calls a life-cycle method by name, if the component has one.</summary>
		static void Call(Component c, string method)
		{
			MethodInfo m = Messages.Find(c.GetType(), method);
			if (m != null && m.GetParameters().Length == 0) Messages.Invoke(c, m, null);
		}

		// ---------------------------------------------------------------- coroutines

		public sealed class Routine
		{
			internal MonoBehaviour owner;
			internal string name;
			internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			internal object wait;
			internal double resumeAt;
			internal int startFrame;
			internal bool done;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
		{
			Routine r = new Routine { owner = owner, name = name, startFrame = frameCount };
			r.stack.Push(body);
			Coroutine handle = new Coroutine { routine = r };
			routines.Add(r);
			Step(r);
			return handle;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == owner && r.name == name) r.done = true;
		}

		static void StepRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner.destroyed || r.owner.go.destroyed) { r.done = true; continue; }
				// An inactive owner only pauses its coroutines, which go on once it is active
				// again, while Unity stops every coroutine of a GameObject that is deactivated.
				if (!r.owner.go.activeSelf || !Ready(r)) continue;
				Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		static bool Ready(Routine r)
		{
			if (r.wait == null) return r.startFrame != frameCount;
			if (r.wait is WaitForSeconds) return time >= r.resumeAt - 1e-6;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).routine.done;
			// Any other yielded value resumes at the next coroutine step, which is still the same
			// frame when it was yielded during Start or Update, while in Unity such a value waits
			// for the next frame.
			return true;
		}

		static void Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Error(e); r.done = true; return; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				r.startFrame = frameCount;
				if (y is WaitForSeconds) r.resumeAt = time + ((WaitForSeconds)y).seconds;
				return;
			}
			r.done = true;
		}
	}

	/// <summary>Messages by method name: public or private, on every component of each live object.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > found.GetParameters().Length))
						found = m;
			cache[(type, name)] = found;
			return found;
		}

		internal static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (go.destroyed || !go.activeSelf) continue;
				foreach (Component c in go.Components())
				{
					if (c.destroyed) continue;
					MethodInfo m = Find(c.GetType(), method);
					if (m == null) continue;
					received = true;
					Invoke(c, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.Error("SendMessage " + method + " has no receiver!");
		}

		internal static void Invoke(Component c, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) args = new[] { Convert(value, ps[0].ParameterType) };
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Engine.Error(e.InnerException ?? e); return; }
			catch (ArgumentException e) { Engine.Error(e); return; }
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour) Engine.StartCoroutine((MonoBehaviour)c, routine);
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			// A string parameter gets an object's name: a collider reports itself by name (CupHit, ObjectHit), the player's send names objects.
			if (type == typeof(string) && value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
			if (value is IConvertible && type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			return value;
		}
	}

	/// <summary>Instantiate: copies the object and its children, fields copied, references inside the copy pointed at the copies.</summary>
	internal static class Cloner
	{
		internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An asset such as a Material or AudioClip comes back as the same object, not a copy,
			// while Unity's Instantiate clones any Object.
			if (src == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.Instantiated(copy);
			return (UnityEngine.Object)map[original];
		}

		static GameObject Copy(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.activeSelf = src.activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.rotation = src.transform.rotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.Components())
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType());
				d.go = dst;
				dst.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in src.transform.Children())
				Copy(child.gameObject, map).transform.SetParentKeepLocal(dst.transform);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is UnityEngine.Object && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
