/*
 * Snaps a spring trap shut on one rat: the first eligible rat that enters disarms the trap, is
 * stopped and marked damaged, and its data sets the destroy delay. FixedUpdate then runs three
 * timers while not paused, swinging the iron and damaging the rat once each at their own delay,
 * and removes the trap after DelayForDestroyTrap.
 */
using UnityEngine;
using SOLSANEXDebug;


public class SpringTrap : RatTrap
{

	public GameObject RatTrapIron = null;

	public float SpringTapSpeed = 0;
	
	private Rat rat = null;

	private float delayForTrapReaction = 0;
	private float delayForRatReaction = 0;
	private float delayForDestroy = 0;


	private bool reactOnTrap = false;
	private bool reactOnRat = false;

	#region RATTRAP REQUIREMENTS
	
	protected override void TrapActivationComplete()
	{
		collider.enabled = true;
	}

	#endregion


	private void OnTriggerEnter(Collider other)
	{
		if(!IsTrapActive)
			return;
			
		if(other.gameObject.tag == "Rat")
		{
			// The rat is stored before the eligibility checks, so a rejected rat still replaces it
			// while the trap is untriggered.
			rat = other.gameObject.GetComponent<Rat>();
			
			if (rat.SpringTrapData.Damage || rat.GlueTrapData.Damage || rat.LandMineeData.Damage || rat.FireCrackerData.Damage ||rat.CurrentRatState == RatState.Grab || rat.CurrentRatState == RatState.ReactOnMP3 || rat.CurrentRatState == RatState.ReactOnRMP || rat.CurrentRatState == RatState.Death || rat.CurrentRatState == RatState.ReactOnSimpleDeath)
			{
				return;
			}

			if(rat.RatType != RatType.HoodRat)
			{
				// Clearing IsTrapActive makes the trap single-use.
				IsTrapActive = false;
				IsRatTrigger = true;

				collider.enabled = false;

				rat.StopNavMeshAgent();
				
				other.GetComponent<Collider>().enabled = false;
				
				rat.SpringTrapData.Damage = true;
				
				DelayForDestroyTrap = rat.SpringTrapData.DelayForTrapDestroy;
				
			}
		}

	}

	void ReactionForTrap()
	{
		// Swings RatTrapIron to 160 degrees on x over SpringTapSpeed seconds.
		iTween.RotateTo(RatTrapIron, iTween.Hash("x", 160f, "time", SpringTapSpeed, "easetype", "easeInOutQuad"));
	}


	void ReactOnRat()
	{
		PlayTrapAudioClip();

		if (rat != null)
			rat.DoDamage((int)DamageFactor, DamageType.SpringTrap, 0);
	}



	private void FixedUpdate()
	{
		if(IsRatTrigger && !IsGamePaused)
		{
			delayForTrapReaction += Time.deltaTime;
			delayForRatReaction += Time.deltaTime;
			delayForDestroy += Time.deltaTime;

			if(rat != null)
			{
				if(!reactOnTrap)
				{
					// The two reactions are independent; delays of 0.1 and 0.3 swing the iron at
					// 0.1 s and damage the rat at 0.3 s.
					if(delayForTrapReaction >= rat.SpringTrapData.ReactionDelayForTrap)
					{
						reactOnTrap = true;
						ReactionForTrap();
					}
				}

				
				if(!reactOnRat)
				{
					if(delayForRatReaction >= rat.SpringTrapData.ReactionDelayForRat)
					{
						reactOnRat = true;
						ReactOnRat();	
					}
				}
			}

			if(delayForDestroy >= DelayForDestroyTrap)
			{
				delayForDestroy = 0;
				DestroyTrap();
			}
		}

	}


}
