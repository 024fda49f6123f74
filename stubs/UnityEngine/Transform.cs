// Stand-in for UnityEngine.Transform (Unity 4): parent/child tree with local values; world values computed from the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 mLocalPosition;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 localEulerAngles {
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		/// <summary>World scale, ignoring the skew that rotated parents would add.</summary>
		internal Vector3 lossyScale {
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		/// <summary>
		/// Internal here, like lossyScale, while Unity exposes TransformPoint,
		/// InverseTransformPoint and lossyScale publicly.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}

		/// <summary>As Unity's <c>parent =</c>: the world position, rotation and scale are kept.</summary>
		public Transform parent {
			get { return mParent; }
			set {
				if (ReferenceEquals(value, mParent)) return;
				for (Transform t = value; t != null; t = t.mParent)
					if (ReferenceEquals(t, this)) return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				Engine.ChangeHierarchy(go, () => SetParentRaw(value));
				position = p;
				rotation = r;
				mLocalScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (mParent != null) mParent.children.Remove(this);
			mParent = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }
	}
}
