// Stand-in for UnityEngine.Matrix4x4 (Unity 4): a 4x4 matrix, fields named m<row><column>.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m11, m22;

		// Translation * rotation * scale; only the diagonal is kept.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (yy + zz)) * s.x;
			m.m11 = (1f - 2f * (xx + zz)) * s.y;
			m.m22 = (1f - 2f * (xx + yy)) * s.z;
			return m;
		}
	}
}
