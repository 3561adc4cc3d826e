/*
 * Component holding per-food data hidden from the Inspector; Awake clears the targeted flag when
 * the object starts.
 */
using UnityEngine;

[AddComponentMenu("RogueRats/Food")]
public class Food : MonoBehaviour 
{
	[HideInInspector]
	public GameObject NearExitPoint;
	[HideInInspector]
	public string type;
	[HideInInspector]
	public int point;
	[HideInInspector]
	public bool isGrouped;
	[HideInInspector]
	public bool isTargeted;
	
	void Awake()
	{
		isTargeted = false;
	}
}
