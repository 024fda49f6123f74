// Stand-in for UnityEngine.GameObject (Unity 4): a named object holding components, in the scene or in a prefab template.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform mTransform;
		internal bool mActive = true;
		internal bool template;   // part of a prefab: outside the scene, gets no messages
		internal bool keep;       // DontDestroyOnLoad
		public int layer;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.go = this;
			components.Add(mTransform);
			if (register) Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return mActive; } }

		internal bool activeInHierarchy {
			get {
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.go.mActive) return false;
				return true;
			}
		}

		/// <summary>Obsolete Unity 4 property: reads whether the object is active in the scene, sets as SetActive.</summary>
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			Engine.ChangeHierarchy(this, () => mActive = value);
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> all = new List<GameObject>();
			Engine.Collect(this, all);
			Engine.ChangeHierarchy(this, () => { foreach (GameObject g in all) g.mActive = state; });
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Depth first, this object first; only objects active in the scene are searched.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in mTransform.children) {
				c = child.go.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Engine.Wake(mb);
			return c;
		}

		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		/// <summary>An active scene object by name, or by path "a/b" ("/a/b": a is a root).</summary>
		public static GameObject Find(string name) { return Engine.Find(name); }
	}
}
