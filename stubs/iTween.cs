// Stand-in for the iTween library: moves, fades and rotates objects over time.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween sends "oncomplete" to its object when it is done.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	private Vector3[] _path;
	private int _next;
	private float _speed;
	private float _fadeTo;
	private float _rotateTo;
	private float _time;
	private float _elapsed;
	private Quaternion _from;
	private string _onComplete;
	private string _kind;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	private static iTween Add(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._onComplete = args["oncomplete"] as string;
		tween._time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		return tween;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, "move", args);
		tween._path = (Vector3[])args["path"];
		tween._speed = System.Convert.ToSingle(args["speed"]);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		iTween tween = Add(target, "fade", Hash("time", time));
		tween._fadeTo = alpha;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, "rotate", args);
		tween._rotateTo = System.Convert.ToSingle(args["x"]);
		tween._from = target.transform.rotation;
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		float t = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		bool done = t >= 1f;
		if (_kind == "move")
		{
			Vector3 next = Vector3.MoveTowards(transform.position, _path[_next], _speed * Time.deltaTime);
			transform.position = next;
			if ((next - _path[_next]).sqrMagnitude == 0f)
				_next++;
			done = _next >= _path.Length;
		}
		else if (_kind == "fade" && renderer != null)
		{
			Color c = renderer.material.color;
			// Lerps from the current alpha each frame, not from the alpha at the start, so the
			// fade is not linear in time, unlike iTween, which tweens from the starting alpha.
			renderer.material.color = new Color(c.r, c.g, c.b, Mathf.Lerp(c.a, _fadeTo, t));
		}
		else if (_kind == "rotate")
		{
			Quaternion to = Quaternion.Euler(_rotateTo, 0f, 0f);
			transform.rotation = Quaternion.RotateTowards(_from, to, Quaternion.Angle(_from, to) * t);
		}
		if (done)
		{
			Destroy(this);
			if (_onComplete != null)
				gameObject.SendMessage(_onComplete);
		}
	}
}
