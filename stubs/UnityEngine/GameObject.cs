// Stand-in for the Unity engine (UnityEngine): game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, template, keep;
		readonly Transform tr;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			tr = new Transform();
			Add(tr);
			tr.Attach(null);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && ((object)tr.p == null || tr.p.gameObject.activeInHierarchy); } }
		internal bool live { get { return !template && !destroyed && activeInHierarchy; } }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			self = value;
			Sync();
		}

		/// <summary>Brings the tree's behaviours up to date with its activation (Awake, OnEnable, OnDisable).</summary>
		internal void Sync()
		{
			if (Host.building > 0) return;
			foreach (Component c in comps.ToArray()) c.Sync();
			foreach (Transform k in tr.kids.ToArray()) k.gameObject.Sync();
		}

		internal void Add(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Add(c);
			// Awake and OnEnable run here only when no scene build or Instantiate copy is under
			// way; during one they wait for the Sync at its end, whereas Unity runs them at once
			// on an active object.
			c.Sync();
			return c;
		}

		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() { return Below(false).OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Below(includeInactive).OfType<T>().ToArray(); }

		IEnumerable<Component> Below(bool inactive)
		{
			if (!inactive && !activeInHierarchy) yield break;
			foreach (Component c in comps.ToArray()) yield return c;
			foreach (Transform k in tr.kids.ToArray())
				foreach (Component c in k.gameObject.Below(inactive)) yield return c;
		}

		/// <summary>Calls the method on every script of an active object that has it.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo method = Host.Method(m.GetType(), methodName, value != null);
					if (method == null) continue;
					received = true;
					Host.Call(m, method, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
