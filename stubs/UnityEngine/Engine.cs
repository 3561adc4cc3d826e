// Stand-in for the Unity engine: the player loop, scene loading and the calls the host program makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static bool _building;
		private static int _pendingLevel = -1;
		private static float _fixedAccumulator;
		internal static int FrameCount;
		internal static int FixedStepCount;
		internal static bool InFixedStep;

		/// <summary>Real seconds per frame the host's Advance runs.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Set by Application.Quit; Advance runs no more frames.</summary>
		public static bool Quitting;
		/// <summary>The object selected in the editor; it draws its gizmos each frame.</summary>
		public static GameObject Selection;
		/// <summary>Exceptions thrown by scripts, logged and survived as the engine does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void AddScene(int index, string name, Action build)
		{
			_scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static bool HasScene(int index) { return _scenes.ContainsKey(index); }

		internal static void RequestLevel(int index) { _pendingLevel = index; }

		/// <summary>
		/// Takes a host-built object out of the scene, to be used as a prefab.
		/// </summary>
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				go.prefab = true;
				Objects.Remove(go);
			}
			return root;
		}

		/// <summary>
		/// Runs frames of FrameTime real seconds until the given time has passed or the game quits.
		/// </summary>
		public static void Advance(float seconds)
		{
			for (float t = 0f; t < seconds - 0.0001f && !Quitting; t += FrameTime)
				Step();
		}

		/// <summary>
		/// Destroys every object and clears time, keys and queued work.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			Objects.Clear();
			Coroutines.Clear();
			_destroyQueue.Clear();
			_pendingLevel = -1;
			_fixedAccumulator = 0f;
			Quitting = false;
			Selection = null;
			Errors.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			Application.loadedLevel = -1;
			Input.Release();
		}

		private static void Step()
		{
			if (_pendingLevel >= 0)
				LoadLevel();
			FrameCount++;
			Time.frameDelta = FrameTime * Time.timeScale;
			foreach (Component c in Live())
			{
				Behaviour b = c as Behaviour;
				if (!c.started && c.awoken && !c.destroyed && (b == null || b.enabled))
				{
					c.started = true;
					Call(c, "Start");
				}
			}
			_fixedAccumulator += Time.frameDelta;
			// Fixed steps run until the accumulator drops below Time.fixedDeltaTime, with no cap
			// on their number per frame; Unity limits this catch-up through Time.maximumDeltaTime.
			while (_fixedAccumulator >= Time.fixedDeltaTime)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				InFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step();
				FixedStepCount++;
				Resume(true);
				InFixedStep = false;
			}
			Time.time += Time.frameDelta;
			Broadcast("Update");
			Resume(false);
			Broadcast("LateUpdate");
			GUI.Scrollbars.Clear();
			// OnGUI runs once a frame here; Unity calls it several times a frame, at least for the
			// layout and repaint events and again for each input event.
			Broadcast("OnGUI");
			Gizmos.Spheres.Clear();
			if (Selection != null)
				Selection.SendMessage("OnDrawGizmosSelected");
			Input.Release();
			foreach (KeyValuePair<Object, float> entry in _destroyQueue.ToArray())
			{
				if (entry.Value <= Time.time)
				{
					_destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		private static void LoadLevel()
		{
			int index = _pendingLevel;
			_pendingLevel = -1;
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && !go.kept)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = _scenes[index].Key;
			_building = true;
			try { _scenes[index].Value(); }
			finally { _building = false; }
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null)
					Activate(go);
			foreach (Component c in Live())
				Call(c, "OnLevelWasLoaded", index);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform)
				foreach (GameObject go in Tree(child.gameObject))
					yield return go;
		}

		/// <summary>
		/// Components of active scene objects.
		/// </summary>
		private static List<Component> Live()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Objects)
				if (go.activeInHierarchy)
					list.AddRange(go.components);
			return list;
		}

		/// <summary>
		/// Calls the method on started, enabled components, checked as each call comes, since an
		/// earlier call may have changed them.
		/// </summary>
		private static void Broadcast(string method)
		{
			foreach (Component c in Live())
			{
				Behaviour b = c as Behaviour;
				if (c.started && !c.destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled))
					Call(c, method);
			}
		}

		internal static void Activate(GameObject root)
		{
			if (_building || root.prefab || !root.activeInHierarchy)
				return;
			foreach (GameObject go in Tree(root))
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.awoken && !c.destroyed)
					{
						c.awoken = true;
						Call(c, "Awake");
					}
					Enable(c);
				}
			}
		}

		private static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				c.enabledCalled = true;
				Call(c, "OnEnable");
			}
		}

		private static void Disable(Component c)
		{
			if (c.enabledCalled)
			{
				c.enabledCalled = false;
				Call(c, "OnDisable");
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfField == value)
				return;
			go.activeSelfField = value;
			if (value)
				Activate(go);
			else
				foreach (GameObject g in Tree(go))
					foreach (Component c in g.components.ToArray())
						Disable(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject.prefab || _building)
				return;
			if (b.enabled && b.awoken)
				Enable(b);
			else if (!b.enabled)
				Disable(b);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null)
				_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject root = obj as GameObject;
			Component component = obj as Component;
			if (component != null)
			{
				TearDown(component);
				component.gameObject.components.Remove(component);
			}
			if (root == null)
			{
				obj.destroyed = true;
				return;
			}
			foreach (GameObject go in new List<GameObject>(Tree(root)))
			{
				foreach (Component c in go.components.ToArray())
					TearDown(c);
				go.destroyed = true;
				Objects.Remove(go);
			}
			root.transform.SetParent(null);
		}

		private static void TearDown(Component c)
		{
			Disable(c);
			if (c.awoken)
				Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, owner = owner, name = name };
			Coroutines.Add(co);
			MoveNext(co);
			return co;
		}

		private static void MoveNext(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.done = true;
				Log(e);
				return;
			}
			// Anything yielded besides WaitForSeconds and WaitForFixedUpdate resumes in the next
			// frame, so a yielded Coroutine does not hold this one until it ends, as it does in
			// Unity.
			object wait = co.routine.Current;
			co.frame = FrameCount + 1;
			co.fixedStep = wait is WaitForFixedUpdate ? FixedStepCount + 1 : -1;
			co.resumeAt = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0f;
		}

		private static void Resume(bool fixedPhase)
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (fixedPhase ? co.fixedStep >= 0 && FixedStepCount >= co.fixedStep
				                    : co.fixedStep < 0 && FrameCount >= co.frame && Time.time >= co.resumeAt)
					MoveNext(co);
			}
			Coroutines.RemoveAll(co => co.done);
		}

		/// <summary>
		/// Calls a method by name, private ones too, passing as many of the arguments as it takes.
		/// </summary>
		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), method, args.Length);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] pass = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				pass[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
			try
			{
				return m.Invoke(target, pass);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
				return null;
			}
		}

		private static MethodInfo Find(Type type, string method, int argCount)
		{
			(Type, string, int) key = (type, method, argCount);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method || m.GetParameters().Length > Math.Max(argCount, 1))
						continue;
					if (found == null || m.GetParameters().Length == argCount)
						found = m;
				}
			}
			_methods[key] = found;
			return found;
		}

		private static void Log(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}
	}

	/// <summary>
	/// Instantiate: a deep copy of an object's hierarchy and its serialized fields, with references
	/// inside the copied hierarchy pointing at the copies.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(source, null, map, sources);
			foreach (Component c in sources)
				CopyFields(c, map[c], map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Activate(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfField = source.activeSelfField;
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.transform)
				CopyTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
					    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(target, Map(f.GetValue(source), map));
				}
			}
		}

		private static object Map(object value, Dictionary<Object, Object> map)
		{
			// A null stays null, where Unity's serializer turns a null field of a [Serializable]
			// class into a fresh instance on the copy.
			if (value == null)
				return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object copy;
				return map.TryGetValue(obj, out copy) ? copy : value;
			}
			Type type = value.GetType();
			if (value is string)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(Map(item, map));
				return copy;
			}
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// Values of any other type, a Dictionary or a class without [Serializable] among them,
			// are shared by reference with the source; Unity does not serialize those, so its copy
			// keeps what its own field initializers gave.
			return value;
		}
	}
}
