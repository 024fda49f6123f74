// Stand-in for UnityEngine.Object (Unity 4): name, Unity's null rules for destroyed objects, Destroy/Instantiate.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		[NonSerialized] internal bool destroyed;

		public string name {
			get {
				Component c = this as Component;
				return c != null && !ReferenceEquals(c.go, null) ? c.go.name : mName;
			}
			set {
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.go, null)) c.go.name = value;
				else mName = value;
			}
		}

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Uses the short type name, as in "Cube (GameObject)", where Unity prints the full one,
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, true, position, rotation);
		}

		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}
}
