// Stand-in for the Unity engine: a navigation agent that walks straight, and an animator of bools.
using System.Collections.Generic;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float angularSpeed = 120f;

		private Vector3 _destination;
		private bool _hasDestination;
		private bool _stopped;

		public void SetDestination(Vector3 target)
		{
			_destination = target;
			_hasDestination = true;
		}

		public void Stop(bool stopUpdates) { _stopped = true; }
		public void Resume() { _stopped = false; }

		private void Update()
		{
			if (_hasDestination && !_stopped)
				transform.position = Vector3.MoveTowards(transform.position, _destination, speed * Time.deltaTime);
		}
	}

	public class Animator : Behaviour
	{
		private class Pending
		{
			public string boolName;
			public string method;
			public float remaining;
		}

		private static readonly Dictionary<string, KeyValuePair<string, float>> _events = new Dictionary<string, KeyValuePair<string, float>>();

		public float speed = 1f;
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly List<Pending> _pending = new List<Pending>();

		/// <summary>
		/// The host's animation event: when the bool turns true, the method is sent to the object
		/// after the given time of animation.
		/// </summary>
		public static void AddEvent(string boolName, string method, float time)
		{
			_events[boolName] = new KeyValuePair<string, float>(method, time);
		}

		private bool GetBool(string name)
		{
			bool value;
			return _bools.TryGetValue(name, out value) && value;
		}

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			_bools[name] = value;
			KeyValuePair<string, float> animationEvent;
			if (value && !was && _events.TryGetValue(name, out animationEvent))
				_pending.Add(new Pending { boolName = name, method = animationEvent.Key, remaining = animationEvent.Value });
			else if (!value)
				_pending.RemoveAll(p => p.boolName == name);
		}

		/// <summary>Stops the clips that are playing, so their events never come.</summary>
		public void StopPlayback() { _pending.Clear(); }

		private void Update()
		{
			foreach (Pending p in _pending.ToArray())
			{
				p.remaining -= Time.deltaTime * speed;
				if (p.remaining <= 0f && _pending.Remove(p))
					gameObject.SendMessage(p.method);
			}
		}
	}
}
