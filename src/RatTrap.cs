/*
 * Base for placed traps: Start checks that the trap sits over the table, then either has
 * TrapManager redo placement and remove it, or lifts it to its height and arms it after a
 * one-second coroutine. Arming sets IsTrapActive before calling the subclass hook, then notifies
 * TrapManager; subclasses call DestroyTrap and PlayTrapAudioClip once triggered.
 */
using UnityEngine;
using System.Collections;
using SOLSANEXDebug;

public class RatTrap : MonoBehaviour {

	public AudioClip TrapClip = null;

	[HideInInspector]
	public bool IsTrapActive = false;

	[HideInInspector]
	public bool IsRatTrigger = false;

	[HideInInspector]
	public bool IsGamePaused = false;

	public float DamageFactor = 100;
	public float PlacementHeigt = 0.2f;

	[HideInInspector]
	public float DelayForDestroyTrap = 0;

	private float DelayForActivating = 1.0f;

	public Transform[] Boundries = null;

	private TrapManager TrapManager = null;


	#region Start
	private void Start()
	{
		// The downward rays hit every layer except 11.
		int layerMask 	= 1 << 11;
		layerMask 		= ~layerMask;
		
		TrapManager = TrapManager.Instance;
		
		RaycastHit hit;
		bool BoundaryConditionStatus = true;

		// Each boundary point must see something tagged Table within 250 units below; a miss or
		// another tag fails placement. With no boundary points placement always passes.
		foreach (Transform item in Boundries)
		{
			if(Physics.Raycast(item.position, Vector3.down, out hit, 250, layerMask))
			{
				if(hit.transform.tag != "Table")
				{
					BoundaryConditionStatus = false;
					break;
				}
			}
			else
			{
				BoundaryConditionStatus = false;
			}
		}

		if(!BoundaryConditionStatus)
		{
			TrapManager.RedoTrapPlacement();
			TrapManager.RemoveTrap(this.gameObject);
		}
		else
		{
			OnTrapPlacementComplete();
		}
	}
	#endregion
	

	#region Trap methods
	//Implemented by respective trap scripts
	protected virtual void TrapActivationComplete() {}

	IEnumerator OnTrapActivationComplete()
	{
		yield return new WaitForSeconds(DelayForActivating);

		IsTrapActive = true;

		TrapActivationComplete();
		
		TrapManager.OnTrapActivationComplete();
	}

	protected void OnTrapPlacementComplete()
	{
		HideTrapDescriptionPanel();

		Vector3 position = transform.position;
		// The net shift is PlacementHeigt minus 0.1; with the default 0.2 the trap rises 0.1.
		position.y -= 0.1f;
		position.y += PlacementHeigt;
		transform.position = position;

		TrapManager.DeactivateLoadingSlider();

		StartCoroutine(OnTrapActivationComplete());
	}

	protected void HideTrapDescriptionPanel()
	{
		TrapManager.HideTrapDescriptionPanel();
	}

	protected void DestroyTrap()
	{
		TrapManager.RemoveTrap(this.gameObject);
	}

	protected void PlayTrapAudioClip()
	{
		MasterAudio.PlaySound3DAtTransform(TrapClip.name, gameObject.transform);
	}
	#endregion
	



}
