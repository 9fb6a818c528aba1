// Stand-in for the Unity engine (UnityEngine): the base object; destroyed objects equal null; Instantiate deep-copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		/// <summary>
		/// Two distinct destroyed objects compare equal here, since both count as null; Unity
		/// compares their instance IDs, so they stay unequal.
		/// </summary>
		public static bool operator ==(Object a, Object b) { return Alive(a) && Alive(b) ? (object)a == (object)b : !Alive(a) && !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0f) { if ((object)obj != null) Host.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)g == null) return;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			// A child marks its whole root tree as kept, whereas Unity's call works only on root
			// objects.
			g.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives an empty array, unlike
			// Unity, which returns the active game objects.
			Component[] found = Host.Live().SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		/// <summary>Copies a GameObject tree (or a component's), its components and their serialized fields; references into the tree point to the copies.</summary>
		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject g = (object)c != null ? c.gameObject : original as GameObject;
			if ((object)g == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			Host.building++;
			try
			{
				copy = CopyTree(g, null, map);
				foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				{
					if (kv.Key is Behaviour b) ((Behaviour)kv.Value).on = b.on;
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, typeof(Component), map, 0);
				}
			}
			finally { Host.building--; }
			copy.name = g.name + "(Clone)";
			copy.transform.localPosition = g.transform.position;
			copy.transform.le.z = g.transform.Z();
			copy.Sync();
			return (object)c != null ? map[c] : copy;
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var d = new GameObject(s.name, false);
			d.self = s.self;
			d.transform.Attach(parent);
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localEulerAngles = s.transform.localEulerAngles;
			d.transform.localScale = s.transform.localScale;
			map[s] = d;
			map[s.transform] = d.transform;
			foreach (Component c in s.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				d.Add(n);
				map[c] = n;
			}
			foreach (Transform k in s.transform.kids) CopyTree(k.gameObject, d.transform, map);
			return d;
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == typeof(Object).Assembly || !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Storable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine" || Plain(t);
		}

		static bool Plain(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			Object o = v as Object;
			if ((object)o != null) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array r = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			Type t = v?.GetType();
			if (v is IList l && t.IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in l) r.Add(CopyValue(e, map, depth));
				return r;
			}
			// A null array, list or plain-class value stays null in the copy, whereas Unity's
			// serializer fills such fields with new empty instances.
			if (v == null || t.IsValueType || !Plain(t) || depth > 7) return v;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, typeof(object), map, depth + 1);
			return copy;
		}
	}
}
