// Stand-in for the Unity player loop: scenes, the frame, the lifecycle callbacks, coroutines,
// Invoke, SendMessage, Instantiate and Destroy. UnityHost at the end is the host-facing part (not
// Unity's API): the example and the tests drive frames, input and messages through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Engine
	{
		internal class Routine { internal MonoBehaviour owner; internal IEnumerator steps; internal string name; internal float resumeAt; internal int lastFrame; internal bool done; }
		internal class Call { internal MonoBehaviour target; internal string method; internal float at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Component> deferred = new List<Component>();
		internal static readonly List<string[]> nativeMessages = new List<string[]>();
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int deferDepth, frame;
		internal static object pendingLevel;
		internal static float time, timeScale = 1, levelLoadTime;
		internal static string clickedTitle;

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			components.Add(c);
			return c;
		}

		static List<GameObject> Tree(GameObject go)
		{
			var all = new List<GameObject> { go };
			foreach (Transform child in go.transform.children) all.AddRange(Tree(child.gameObject));
			return all;
		}

		internal static void Wake(GameObject go)
		{
			foreach (GameObject g in Tree(go))
				foreach (Component c in g.components.ToArray()) Wake(c);
		}

		// Awake once, then OnEnable, for a component active in the hierarchy. Held back while a scene
		// or a clone is built, as Unity wakes a scene only once all of it is loaded.
		internal static void Wake(Component c)
		{
			if (deferDepth > 0) { deferred.Add(c); return; }
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awake) { c.awake = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.enabledState && !c.destroyed && c.gameObject.activeInHierarchy) { c.enabledState = true; Send(c, "OnEnable"); }
		}

		// OnDisable for what goes inactive; its coroutines stop, as in Unity.
		internal static void Sleep(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (GameObject g in Tree(go))
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
					{
						Sleep(c);
						routines.ForEach(r => r.done |= r.owner == c);
					}
		}

		internal static void Sleep(Component c)
		{
			if (!c.enabledState) return;
			c.enabledState = false;
			Send(c, "OnDisable");
		}

		static void Flush()
		{
			if (deferDepth > 0) return;
			List<Component> waking = deferred.ToList();
			deferred.Clear();
			foreach (Component c in waking) Wake(c);
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(type, name, args)] = m;
			}
			return m;
		}

		// Calls a message method when the component has one; says whether it had.
		internal static bool Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name, args.Length);
			if (m != null) Run(() => m.Invoke(c, args));
			return m != null;
		}

		// An exception from a callback is printed and the frame goes on, as Unity logs it.
		internal static void Run(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) received |= Send(c, name, new object[] { value }) || Send(c, name);
			if (!received) Console.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal static void Deliver(string target, string name, string text)
		{
			GameObject go = GameObject.Find(target);
			if (go == null) Console.WriteLine("SendMessage: object " + target + " not found!");
			else SendMessage(go, name, text);
		}

		internal static void Broadcast(string name, params object[] args)
		{
			foreach (Component c in components.ToArray())
				if (c.started && c.enabledState && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, name, args);
		}

		static void Starts()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.started && c.enabledState && !c.destroyed && c.gameObject.activeInHierarchy)
				{
					c.started = true;
					Send(c, "Start");
				}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator steps, string name)
		{
			var r = new Routine { owner = owner, steps = steps, name = name };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		// yield return null waits for the next frame, WaitForSeconds for game time.
		static void Step(Routine r)
		{
			r.lastFrame = frame;
			bool more = false;
			// Any yielded value other than WaitForSeconds, a Coroutine included, resumes on the
			// next frame in this stub. Unity makes a routine that yields a Coroutine wait until
			// that one has finished.
			Run(() => more = r.steps.MoveNext());
			if (!more) r.done = true;
			else r.resumeAt = r.steps.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		internal static void Frame()
		{
			frame++;
			// Time moves by a fixed 0.02 seconds times timeScale on each frame, and FixedUpdate
			// runs exactly once per frame. In Unity, Time.time follows the real frame time and
			// FixedUpdate may run zero or several times in one frame. With timeScale 0, time
			// stands still here and FixedUpdate is skipped.
			if (timeScale > 0)
			{
				time += 0.02f * timeScale;
				Starts();
				Broadcast("FixedUpdate");
			}
			Starts();
			Broadcast("Update");
			foreach (Call call in invokes.Where(i => i.at <= time).ToList())
			{
				invokes.Remove(call);
				if (call.target) Send(call.target, call.method);
			}
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.done = true;
				if (!r.done && r.lastFrame < frame && time >= r.resumeAt) Step(r);
			}
			routines.RemoveAll(r => r.done);
			// OnGUI is called once per frame in this stub. Unity calls it at least twice per
			// frame, for layout and for repaint, and again for each input event.
			Broadcast("OnGUI");
			foreach (string[] m in nativeMessages.ToArray())
			{
				nativeMessages.Remove(m);
				Deliver(m[0], m[1], m[2]);
			}
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		internal static void LoadLevel(object level)
		{
			pendingLevel = null;
			int index = level is int i ? i : scenes.First(s => s.Value.Key == (string)level).Key;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList()) DestroyNow(go);
			levelLoadTime = time;
			deferDepth++;
			scenes[index].Value();
			deferDepth--;
			// Unity also sends OnLevelWasLoaded once the new scene has loaded; this stub never
			// does.
			Flush();
		}

		internal static void Destroy(Object o) { if (o) doomed.Add(o); }

		/// <summary>
		/// Destroying here sends OnDisable but never OnDestroy. Unity calls OnDestroy on each
		/// destroyed component that had been awake.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				Sleep(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in Tree(go))
				{
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) { c.destroyed = true; components.Remove(c); }
				}
			}
			else if (o is Component c)
			{
				Sleep(c);
				c.destroyed = true;
				components.Remove(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void Keep(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			kept.Add(go);
		}

		internal static Component FindComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);
		}

		// Clones the whole hierarchy as Unity's serialization does: each component is made anew and
		// its serialized fields copied, arrays as new arrays, references into the original hierarchy
		// pointing into the clone.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			deferDepth++;
			GameObject clone = Clone(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			deferred.AddRange(map.Values.OfType<Component>());
			deferDepth--;
			Flush();
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, active = source.activeSelf };
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = Attach(go, c.GetType());
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type type = f.FieldType;
					// Non-public fields are copied here whenever the declaring type is in the same
					// assembly as Engine, whereas Unity copies only public fields and those marked
					// SerializeField. Fields of other reference types, such as List<T>, are not
					// copied here, so the clone keeps what its field initializers gave, while
					// Unity copies serializable lists.
					bool serialized = f.IsPublic || t.Assembly == typeof(Engine).Assembly;
					if (serialized && !f.IsInitOnly && (type.IsValueType || type == typeof(string) || type.IsArray || typeof(Object).IsAssignableFrom(type)))
						f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object inClone) ? inClone : o;
			if (!(value is Array a)) return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
			return copy;
		}
	}

	/// <summary>The host-facing part of the engine stand-in (not Unity's API).</summary>
	public static class UnityHost
	{
		public static void RegisterScene(int index, string name, Action build) { Engine.scenes[index] = new KeyValuePair<string, Action>(name, build); }
		public static void LoadLevel(object level) { Engine.LoadLevel(level); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		public static void Press(KeyCode key)
		{
			Input.keys.Add(key);
			Engine.Frame();
			Input.keys.Clear();
		}

		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Input.current = new[] { new Touch { phase = phase, position = position } };
			Engine.Frame();
			Input.current = new Touch[0];
		}

		public static void Click(string guiTitle)
		{
			Engine.clickedTitle = guiTitle;
			Engine.Frame();
			Engine.clickedTitle = null;
		}

		/// <summary>A message from the Android side, delivered at once.</summary>
		public static void Send(string target, string method, string text) { Engine.Deliver(target, method, text); }

		/// <summary>A message from the Android side, delivered at the end of the frame as Unity does.</summary>
		public static void Post(string target, string method, string text) { Engine.nativeMessages.Add(new[] { target, method, text }); }

		public static void ApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void ApplicationFocus(bool focused) { Engine.Broadcast("OnApplicationFocus", focused); }
		public static void ApplicationQuit() { Engine.Broadcast("OnApplicationQuit"); }
		public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

		/// <summary>Forgets every object, scene, preference and stand-in state, as a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			Engine.objects.Clear();
			Engine.components.Clear();
			Engine.routines.Clear();
			Engine.invokes.Clear();
			Engine.kept.Clear();
			Engine.doomed.Clear();
			Engine.deferred.Clear();
			Engine.nativeMessages.Clear();
			Engine.scenes.Clear();
			Engine.deferDepth = Engine.frame = 0;
			Engine.time = Engine.levelLoadTime = 0;
			Engine.timeScale = 1;
			Engine.pendingLevel = Engine.clickedTitle = null;
			Input.keys.Clear();
			Input.current = new Touch[0];
			PlayerPrefs.values.Clear();
			Application.systemLanguage = SystemLanguage.English;
			foreach (Type t in typeof(UnityHost).Assembly.GetTypes())
				if (t.Namespace != "UnityEngine" && !t.IsDefined(typeof(CompilerGeneratedAttribute)))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly)
							f.SetValue(null, f.FieldType.IsValueType || (f.FieldType != typeof(string) && f.FieldType.GetConstructor(Type.EmptyTypes) != null) ? Activator.CreateInstance(f.FieldType) : null);
		}
	}
}
