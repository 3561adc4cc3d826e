// Stand-in for the Unity engine: components, behaviours, coroutines and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		/// <summary>
		/// Read-only here, while Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.Coroutines)
				if (co.owner == this && co.name == methodName)
					co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.Coroutines)
				if (co.owner == this)
					co.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string name;
		internal int frame;
		internal int fixedStep = -1;
		internal float resumeAt;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	/// <summary>
	/// Position and rotation relative to the parent; scale is kept but scales nothing.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// Only world position and rotation carry over to the new parent; Unity's parent
				// setter also keeps the world scale, which here stays the old local scale.
				Vector3 position = this.position;
				Quaternion rotation = this.rotation;
				SetParent(value);
				this.position = position;
				this.rotation = rotation;
			}
		}

		internal void SetParent(Transform value)
		{
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = value;
			if (value != null)
				value._children.Add(this);
			if (value != null && value.gameObject.prefab)
				Engine.Prefab(gameObject);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(direction);
		}

		/// <summary>
		/// Walks a copy of the child list, so reparenting during a foreach neither skips nor
		/// repeats children; Unity's enumerator walks the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
	}
}
