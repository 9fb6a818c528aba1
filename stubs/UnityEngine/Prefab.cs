// Stand-in for the Unity engine (UnityEngine): builds a prefab template (in no scene, never awake) from the JSON format of the prefabs in Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class Prefab
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Build(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				var fields = new List<KeyValuePair<Component, JsonElement>>();
				GameObject root = Node(doc.RootElement, null, fields);
				foreach (KeyValuePair<Component, JsonElement> f in fields)
					foreach (JsonProperty p in f.Value.EnumerateObject()) Set(f.Key, p.Name, p.Value, root);
				return root;
			}
		}

		static GameObject Node(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
		{
			JsonElement v;
			var g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			g.transform.Attach(parent);
			if (e.TryGetProperty("active", out v)) g.self = v.GetBoolean();
			if (e.TryGetProperty("position", out v)) g.transform.localPosition = (Vector3)Value(v, typeof(Vector3), g);
			if (e.TryGetProperty("scale", out v)) g.transform.localScale = (Vector3)Value(v, typeof(Vector3), g);
			if (e.TryGetProperty("rotation", out v)) g.transform.le.z = v.GetSingle();
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = Find(c.GetProperty("type").GetString());
					Component comp = t == typeof(Transform) ? g.transform : (Component)Activator.CreateInstance(t, true);
					if ((object)comp != g.transform) g.Add(comp);
					JsonElement f;
					if (c.TryGetProperty("fields", out f)) fields.Add(new KeyValuePair<Component, JsonElement>(comp, f));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Node(c, g.transform, fields);
			return g;
		}

		/// <summary>A component type by full name (UnityEngine's by short name) from the loaded assemblies (the game's "Game" assembly is loaded if need be).</summary>
		static Type Find(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
			{
				t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
					.FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x)) ?? Type.GetType(name + ", Game");
				types[name] = t ?? throw new ArgumentException("prefab: no component type " + name);
			}
			return t;
		}

		static void Set(object target, string member, JsonElement v, GameObject root)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, all);
				if (f != null) { f.SetValue(target, Value(v, f.FieldType, root)); return; }
				PropertyInfo p = t.GetProperty(member, all);
				if (p != null && p.CanWrite) { p.SetValue(target, Value(v, p.PropertyType, root)); return; }
			}
			throw new ArgumentException("prefab: no member " + member + " on " + target.GetType().Name);
		}

		static object Value(JsonElement v, Type t, GameObject root)
		{
			JsonElement r;
			switch (v.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number: return t.IsEnum ? Enum.ToObject(t, v.GetInt32()) : Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
				case JsonValueKind.String:
					string s = v.GetString();
					if (t.IsEnum) return Enum.Parse(t, s);
					if (t != typeof(Color) && t != typeof(Color32)) return s;
					Color32 c = new Color32(Hex(s, 1), Hex(s, 3), Hex(s, 5), s.Length > 7 ? Hex(s, 7) : (byte)255);
					return t == typeof(Color) ? (object)(Color)c : c;
				case JsonValueKind.Array:
					if (t == typeof(Vector3) || t == typeof(Vector2))
					{
						float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
						Vector3 p = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
						return t == typeof(Vector2) ? (object)(Vector2)p : p;
					}
					Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					object[] items = v.EnumerateArray().Select(x => Value(x, et, root)).ToArray();
					if (t.IsArray)
					{
						Array a = Array.CreateInstance(et, items.Length);
						Array.Copy(items, a, items.Length);
						return a;
					}
					IList l = (IList)Activator.CreateInstance(t);
					foreach (object i in items) l.Add(i);
					return l;
				default:
					if (v.TryGetProperty("ref", out r))
					{
						Transform found = r.GetString() == "" ? root.transform : root.transform.Find(r.GetString());
						if ((object)found == null) throw new ArgumentException("prefab: no object " + r.GetString() + " in " + root.name);
						return As(found.gameObject, t);
					}
					if (v.TryGetProperty("res", out r))
					{
						Object o = Resources.Load(r.GetString(), typeof(Component).IsAssignableFrom(t) ? typeof(GameObject) : t);
						if ((object)o == null) throw new ArgumentException("prefab: no resource " + r.GetString());
						return As(o, t);
					}
					object obj = Activator.CreateInstance(t, true);
					foreach (JsonProperty p in v.EnumerateObject()) Set(obj, p.Name, p.Value, root);
					return obj;
			}
		}

		static byte Hex(string s, int i) { return byte.Parse(s.Substring(i, 2), NumberStyles.HexNumber); }

		static object As(Object o, Type t)
		{
			if (t.IsInstanceOfType(o)) return o;
			GameObject g = (GameObject)o;
			return t == typeof(Transform) ? g.transform : (object)g.GetComponent(t);
		}
	}
}
