// Stand-in for UnityEngine.Rect (Unity 4): a rectangle by position and size.
namespace UnityEngine
{
	public struct Rect
	{
		float mX, mY, mWidth, mHeight;

		public Rect(float x, float y, float width, float height)
		{
			mX = x;
			mY = y;
			mWidth = width;
			mHeight = height;
		}

		public float x { get { return mX; } }
		public float y { get { return mY; } }
		public float width { get { return mWidth; } }
		public float height { get { return mHeight; } }
	}
}
