// Stand-in for the Unity engine (UnityEngine): the host's side: scene registry, frame loop, keys, reset and a text view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public const float Step = 1f / 30f;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal struct Invocation { public MonoBehaviour target; public string method; public double due; }

		internal static int building;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Queue<KeyValuePair<string, AsyncOperation>> loads = new Queue<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> order = new List<string>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>Registers a scene's set-up; registering a name again replaces it (its level index stays).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) order.Add(name);
			scenes[name] = build;
		}

		/// <summary>Destroys what DontDestroyOnLoad does not keep, builds the scene (its objects wake once all are made), then sends OnLevelWasLoaded.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("scene not registered: " + name);
			foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			Application.loadedLevelName = name;
			building++;
			try { build(); }
			finally { building--; }
			foreach (GameObject g in roots.ToArray()) g.Sync();
			foreach (MonoBehaviour m in Behaviours()) Call(m, Method(m.GetType(), "OnLevelWasLoaded", true), order.IndexOf(name));
		}

		public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds / Step - 1e-3)); }

		/// <summary>Runs frames of 1/30 s: Start, Update, coroutines and invokes, LateUpdate, destroys that are due, scene loads.</summary>
		public static void Frames(int n)
		{
			for (int f = 0; f < n; f++)
			{
				Time.now += Step;
				Time.frame++;
				Input.down.UnionWith(Input.next);
				Input.next.Clear();
				foreach (MonoBehaviour m in Behaviours())
				{
					if (!m.isOn || m.started) continue;
					m.started = true;
					if (Call(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
				}
				foreach (MonoBehaviour m in Behaviours()) if (m.isOn && m.started) Call(m, "Update");
				foreach (Coroutine co in coroutines.ToArray().Reverse())
				{
					if (co.done || co.frame == Time.frame) continue;
					if (!co.owner || !co.owner.go.live) co.done = true; else co.Step();
				}
				coroutines.RemoveAll(c => c.done);
				foreach (Invocation i in invokes.Where(i => i.due <= Time.now + 1e-6).ToArray())
				{
					invokes.Remove(i);
					if (i.target) Call(i.target, i.method);
				}
				foreach (MonoBehaviour m in Behaviours()) if (m.isOn && m.started) Call(m, "LateUpdate");
				for (KeyValuePair<Object, double>[] due; (due = doomed.Where(d => d.Value <= Time.now + 1e-6).ToArray()).Length > 0;)
				{
					doomed.RemoveAll(d => d.Value <= Time.now + 1e-6);
					foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
				}
				while (loads.Count > 0)
				{
					KeyValuePair<string, AsyncOperation> load = loads.Dequeue();
					LoadScene(load.Key);
					load.Value.isDone = true;
				}
				Input.down.Clear();
			}
		}

		/// <summary>The key counts as pressed down during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.next.Add(key); }

		/// <summary>For tests: drops every object (they compare equal to null, without OnDestroy), time, keys, loaded assets, the
		/// preferences cache and host settings, and seeds Random with 0. Scene registrations stay.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots) Drop(g);
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			loads.Clear();
			building = 0;
			Time.now = 0;
			Time.frame = 0;
			Input.down.Clear();
			Input.next.Clear();
			Resources.cache.Clear();
			PlayerPrefs.Drop();
			Application.loadedLevelName = null;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Screen.width = 1024;
			Screen.height = 768;
			Random.seed = 0;
			TabTale.Plugins.PSDK.PSDKMgr.AdHeight = 0;
		}

		static void Drop(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform k in g.transform.kids) Drop(k.gameObject);
		}

		/// <summary>The active objects as an indented tree, each with the text of its components that have one.</summary>
		public static string Describe()
		{
			var sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
			foreach (GameObject g in roots) Describe(g, 0, sb);
			return sb.ToString().TrimEnd();
		}

		static void Describe(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.self) return;
			sb.Append(' ', depth * 2).Append(g.name);
			foreach (Component c in g.comps)
			{
				Type t = c.GetType();
				object text = t.GetProperty("text", typeof(string))?.GetValue(c) ?? t.GetField("text")?.GetValue(c);
				if (text is string s && s != "") sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
			}
			sb.Append('\n');
			foreach (Transform k in g.transform.kids) Describe(k.gameObject, depth + 1, sb);
		}

		/// <summary>
		/// The object at a path from a root object, e.g. "UI/MapButton"; "Name#N" is the N-th active
		/// child of that name (from 1), as Describe lists them.
		/// </summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject g in roots)
			{
				if (g.name != parts[0]) continue;
				Transform t = g.transform;
				for (int i = 1; i < parts.Length && (object)t != null; i++)
				{
					string[] nth = parts[i].Split('#');
					t = nth.Length == 1 ? t.Find(parts[i]) : t.kids.Where(k => k.name == nth[0] && k.gameObject.self).ElementAtOrDefault(int.Parse(nth[1]) - 1);
				}
				if ((object)t != null) return t.gameObject;
			}
			return null;
		}

		internal static IEnumerable<GameObject> Live()
		{
			var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
			while (stack.Count > 0)
			{
				GameObject g = stack.Pop();
				if (!g.self || g.destroyed) continue;
				yield return g;
				for (int i = g.transform.kids.Count - 1; i >= 0; i--) stack.Push(g.transform.kids[i].gameObject);
			}
		}

		static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList(); }

		internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }

		internal static AsyncOperation QueueLoad(string name)
		{
			var op = new AsyncOperation();
			loads.Enqueue(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static void DestroyNow(Object o)
		{
			if (!o || o is Transform) return;
			GameObject g = o as GameObject;
			if ((object)g == null)
			{
				if (o is Component c) { c.Dispose(); c.go.comps.Remove(c); }
				o.destroyed = true;
				return;
			}
			foreach (Component c in g.comps.ToArray()) c.Dispose();
			foreach (Transform k in g.transform.kids.ToArray()) DestroyNow(k.gameObject);
			foreach (Component c in g.comps) c.destroyed = true;
			if ((object)g.transform.p != null) g.transform.p.kids.Remove(g.transform); else roots.Remove(g);
			g.destroyed = true;
		}

		/// <summary>A method by name, private or public, from the type or its bases: the one-parameter form if withArg, else the parameterless one, else either.</summary>
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			MethodInfo best;
			if (methods.TryGetValue((type, name, withArg), out best)) return best;
			for (Type t = type; t != null && best == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n <= 1 && (best == null || (n == 1) == withArg)) best = m;
				}
			}
			return methods[(type, name, withArg)] = best;
		}

		internal static object Call(object target, string name) { return Call(target, Method(target.GetType(), name, false), null); }

		internal static object Call(object target, MethodInfo method, object arg)
		{
			if (method == null) return null;
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
