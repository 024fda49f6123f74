// Stand-in for the UnityEngine attributes the scripts carry (Unity 4), plus UnityException and SendMessageOptions.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Type ignored here; Unity stores it and adds the required component too.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
