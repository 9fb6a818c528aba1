// Stand-in for the Unity engine (UnityEngine): the transform tree (position, scale, rotation about z).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 le;
		Vector3 lp, ls = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return new Vector3(Deg(le.x), Deg(le.y), Deg(le.z)); } set { le = value; } }
		public Vector3 position { get { return Root ? lp : p.TransformPoint(lp); } set { lp = Root ? value : p.InverseTransformPoint(value); } }
		public Vector3 lossyScale { get { return Root ? ls : Mul(p.lossyScale, ls); } }
		public int childCount { get { return kids.Count; } }

		/// <summary>Setting the parent keeps the world position, z rotation and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return p; }
			set
			{
				Vector3 w = position, s = lossyScale;
				float z = Z();
				Attach(value);
				position = w;
				le.z = z - (Root ? 0f : p.Z());
				Vector3 ps = Root ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				ls = new Vector3(ps.x == 0f ? s.x : s.x / ps.x, ps.y == 0f ? s.y : s.y / ps.y, ps.z == 0f ? s.z : s.z / ps.z);
				go.Sync();
			}
		}

		bool Root { get { return (object)p == null; } }
		internal float Z() { return le.z + (Root ? 0f : p.Z()); }

		internal void Attach(Transform np)
		{
			if (!Root) p.kids.Remove(this); else Host.roots.Remove(go);
			p = np;
			if (!Root) p.kids.Add(this); else if (!go.template) Host.roots.Add(go);
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			// Only the z angle is used in the rotation here, whereas Unity's Transform rotates
			// about all three axes.
			v = lp + Rotate(Mul(ls, v), le.z);
			return Root ? v : p.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (!Root) v = p.InverseTransformPoint(v);
			v = Rotate(v - lp, -le.z);
			return new Vector3(ls.x == 0f ? 0f : v.x / ls.x, ls.y == 0f ? 0f : v.y / ls.y, ls.z == 0f ? 0f : v.z / ls.z);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.kids.FirstOrDefault(k => k.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
		public Transform GetChild(int index) { return kids[index]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		static float Deg(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Vector3 Rotate(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}
}
