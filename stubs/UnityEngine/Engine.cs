// Stand-in for the Unity 4 player's inner loop: scene objects, messages, activation, destruction, Instantiate, coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Scene
		{
			internal string name;
			internal int index;
			internal Action builder;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, in creation order
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();  // Awake held while a builder runs
		static int holding;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Scene> scenes = new List<Scene>();
		internal static Scene nextLoad;
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string loadedScene;
		static double fixedTime;
		internal static Action<string> sceneLoaded;
		internal static readonly List<Exception> exceptions = new List<Exception>();

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly object[] noArgs = new object[0];
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool Live(GameObject go) { return !ReferenceEquals(go, null) && !go.destroyed && !go.template; }

		internal static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.go, into);
		}

		// ---- messages ----

		/// <summary>The method called by a message: most derived first, any visibility. args: 0 none, 1 one, -1 either (one preferred).</summary>
		static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo zero = null;
				foreach (MethodInfo m in t.GetMethods(AnyInstance)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 1 && args != 0) { found = m; break; }
					if (n == 0 && args != 1) zero = m;
				}
				if (found == null) found = zero;
			}
			methods[key] = found;
			return found;
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		/// <summary>Calls a message; one that returns an IEnumerator (such as <c>IEnumerator Start()</c>) runs as a coroutine.</summary>
		static void Invoke(MethodInfo m, MonoBehaviour target, object[] args)
		{
			object result = null;
			try {
				result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Report(e);
			}
			if (result is IEnumerator) StartCoroutine(target, (IEnumerator)result);
		}

		/// <summary>Calls a parameterless message such as Awake or Update if the behaviour has it.</summary>
		static void Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name, 0);
			if (m != null) Invoke(m, mb, noArgs);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (Live(go) && go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					MethodInfo m = Method(mb.GetType(), name, hasValue ? -1 : 0) ?? Method(mb.GetType(), name, 1);
					if (m == null) continue;
					received = true;
					Invoke(m, mb, m.GetParameters().Length == 0 ? noArgs : new object[] { value });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- life cycle ----

		/// <summary>Runs Awake (once) and OnEnable on a behaviour whose object is active in the scene.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			if (mb.destroyed || !Live(go) || !go.activeInHierarchy) return;
			if (!mb.awoken) {
				if (holding > 0) {
					if (!mb.pendingAwake) { mb.pendingAwake = true; pending.Add(mb); }
					return;
				}
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledSent && !mb.destroyed && go.activeInHierarchy) {
				mb.enabledSent = true;
				Send(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enabledSent) {
				mb.enabledSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awoken || !Live(mb.go) || !mb.go.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else Sleep(mb);
		}

		/// <summary>Runs a change of activity or parent and sends OnEnable/OnDisable where the object's activity in the scene changed.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			bool[] before = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) before[i] = all[i].activeInHierarchy;
			change();
			for (int i = 0; i < all.Count; i++) {
				GameObject go = all[i];
				if (!Live(go) || go.activeInHierarchy == before[i]) continue;
				bool now = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (now) Wake(mb);
					else {
						Sleep(mb);
						StopCoroutines(mb);
					}
				}
			}
		}

		/// <summary>Runs a builder with Awake/OnEnable held, then runs those held, in creation order.</summary>
		internal static void Hold(Action build)
		{
			holding++;
			try {
				if (build != null) build();
			} catch (Exception e) {
				Report(e);
			} finally {
				holding--;
			}
			while (holding == 0 && pending.Count > 0) {
				MonoBehaviour[] list = pending.ToArray();
				pending.Clear();
				foreach (MonoBehaviour mb in list) {
					mb.pendingAwake = false;
					Wake(mb);
				}
			}
		}

		// ---- destruction ----

		internal static void DestroyLater(Object obj)
		{
			if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++) {
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				DestroyObject(go);
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Can't destroy Transform component of " + obj.name);
				return;
			}
			Component c = obj as Component;
			if (c == null || c.go == null) {
				obj.destroyed = true;
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && Live(mb.go)) {
				Sleep(mb);
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		static void DestroyObject(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			if (Live(root)) {
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null) continue;
						if (mb.awoken) Send(mb, "OnDestroy");
						StopCoroutines(mb);
					}
			}
			root.transform.SetParentRaw(null);
			foreach (GameObject go in all) {
				if (go.destroyed) continue;
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).go;
			if (go == null) return;
			Transform t = go.transform;
			while (t.mParent != null) t = t.mParent;
			t.go.keep = true;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.go : original as GameObject;
			if (src == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> from = new List<GameObject>();
			Collect(src, from);
			List<GameObject> made = new List<GameObject>();
			List<Component> pairs = new List<Component>();
			foreach (GameObject s in from) {
				GameObject d = new GameObject(s.name, false);
				d.layer = s.layer;
				d.mActive = s.mActive;
				map[s] = d;
				map[s.transform] = d.transform;
				pairs.Add(s.transform);
				if (s != src) d.transform.SetParentRaw((Transform)map[s.transform.mParent]);
				foreach (Component c in s.components) {
					if (c is Transform || c.destroyed) continue;
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = d;
					d.components.Add(n);
					map[c] = n;
					pairs.Add(c);
				}
				made.Add(d);
			}
			foreach (Component c in pairs) CopyFields(c, map[c], map);
			GameObject root = made[0];
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			if (place) {
				rt.localPosition = position;
				rt.localRotation = rotation;
			} else if (src.transform.mParent != null) {
				rt.localPosition = src.transform.position;
				rt.localRotation = src.transform.rotation;
			}
			objects.AddRange(made);
			foreach (GameObject d in made)
				foreach (Component c in d.components.ToArray())
					if (c is MonoBehaviour) Wake((MonoBehaviour)c);
			return comp != null ? (Object)map[comp] : root;
		}

		static readonly object Skip = new object();

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance)) {
					if (f.IsNotSerialized || f.IsLiteral) continue;
					object v = CopyValue(f.GetValue(src), map);
					if (v != Skip) f.SetValue(dst, v);
				}
		}

		/// <summary>
		/// A field's value for the copy: engine objects inside the copied tree are remapped, arrays and lists are
		/// copied element by element, [Serializable] classes of the game or stand-ins are deep-copied, other classes are
		/// shared; delegates and other base-library classes keep what the copy's constructor made (as Unity does).
		/// </summary>
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			Object o = v as Object;
			object m;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out m) ? m : o;
			Type type = v.GetType();
			if (type.IsValueType) return v;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null) {
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map);
					na.SetValue(e == Skip ? null : e, i);
				}
				return na;
			}
			if (v is IList && type.GetConstructor(Type.EmptyTypes) != null) {
				IList nl = (IList)Activator.CreateInstance(type);
				map[v] = nl;
				foreach (object e in (IList)v) {
					object ce = CopyValue(e, map);
					nl.Add(ce == Skip ? null : ce);
				}
				return nl;
			}
			if (v is Delegate || type.Namespace != null && type.Namespace.StartsWith("System"))
				return Skip;
			if (!type.IsSerializable) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}

		// ---- finding ----

		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in objects) {
				if (go.name != parts[0] || rooted && go.transform.mParent != null || !go.activeInHierarchy) continue;
				GameObject found = go;
				for (int i = 1; i < parts.Length && found != null; i++) {
					GameObject next = null;
					foreach (Transform c in found.transform.children)
						if (c.go.name == parts[i] && c.go.mActive) { next = c.go; break; }
					found = next;
				}
				if (found != null) return found;
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!Live(owner.go) || !owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			while (co.stack.Count > 0 && !co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					break;
				}
				if (!more) {
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.wait = y;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
			co.stack.Clear();
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value resumes at the next frame's coroutine step, after Update;
			// Unity instead resumes WaitForEndOfFrame at the end of the same frame and
			// WaitForFixedUpdate after FixedUpdate.
			return true;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, mb)) co.done = true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				MonoBehaviour mb = co.owner;
				if (mb.destroyed || !Live(mb.go) || !mb.go.activeInHierarchy) co.done = true;
				else if (co.frame < Time.frameCount && Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ----

		internal static Scene FindScene(string name, int index)
		{
			foreach (Scene s in scenes)
				if (name != null ? s.name == name : s.index == index) return s;
			Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it is not registered.");
			return null;
		}

		internal static void Load(Scene scene, bool additive)
		{
			if (scene == null) return;
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.mParent == null && !go.keep) DestroyObject(go);
			loadedScene = scene.name;
			Hold(scene.builder);
			if (sceneLoaded != null) sceneLoaded(scene.name);
		}

		static void StepLoads()
		{
			if (nextLoad != null) {
				Scene s = nextLoad;
				nextLoad = null;
				Load(s, false);
			}
			if (loads.Count == 0) return;
			AsyncOperation op = loads[0];
			// Loading takes no real time here: the oldest queued load jumps to progress 0.9 on its
			// first frame and is built on a later frame once allowSceneActivation is true, while
			// later loads wait behind it.
			if (op.progress < 0.9f) op.progress = 0.9f;
			else if (op.allowSceneActivation) {
				loads.RemoveAt(0);
				Load(op.scene, op.additive);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		// ---- the frame ----

		static void Pass(string message, bool startOnly)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!Live(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.awoken || !mb.enabled || !go.activeInHierarchy) continue;
					if (!mb.started) {
						mb.started = true;
						Send(mb, "Start");
						if (mb.destroyed || !mb.enabled || !go.activeInHierarchy) continue;
					}
					if (!startOnly) Send(mb, message);
				}
			}
		}

		internal static void Step(float dt)
		{
			Time.frameCount++;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.deltaTime = scaled;
			Input.BeginFrame();
			Pass(null, true);
			fixedTime += scaled;
			Time.deltaTime = Time.fixedDeltaTime;
			// Nothing caps how many fixed steps one long frame runs here, unlike Unity, where
			// Time.maximumDeltaTime limits them.
			while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				Pass("FixedUpdate", false);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			Pass("Update", false);
			StepCoroutines();
			Pass("LateUpdate", false);
			FlushDestroys();
			StepLoads();
			FlushDestroys();
			Input.EndFrame();
		}

		/// <summary>Destroys every object and clears all engine state.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.mParent == null) DestroyObject(go);
			objects.Clear();
			destroyQueue.Clear();
			pending.Clear();
			holding = 0;
			coroutines.Clear();
			scenes.Clear();
			nextLoad = null;
			loads.Clear();
			loadedScene = null;
			fixedTime = 0;
			exceptions.Clear();
			Physics.Reset();
		}
	}
}
