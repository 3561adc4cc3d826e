// Stand-in for the NGUI library: widgets, panels and the event delegates that buttons run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

/// <summary>
/// A method on a target, with fixed arguments, that a button or tween runs.
/// </summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public void Execute()
	{
		if (target != null)
			Engine.Call(target, methodName, parameters);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list != null)
			foreach (EventDelegate del in list.ToArray())
				del.Execute();
	}
}
