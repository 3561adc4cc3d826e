/*
 * Makes a placed mine explode outward: the first eligible rat to touch it swaps the trap's own
 * collider for an enabled sphere trigger and shows the explosion, and each eligible rat entering
 * that sphere is damaged once. FixedUpdate widens the sphere every physics step until it passes
 * MaximumRadious, then removes the trap after DelayForLandMineToDestroy seconds, pausing while
 * IsGamePaused is set.
 */
using UnityEngine;
using SOLSANEXDebug;

public class LandMine : RatTrap
{
	public GameObject ExplosionEffect;

	private bool _isLandMineStartBlast = false;

	private SphereCollider SphereCollider = null;

	public float DelayForLandMineToDestroy = 0.0f;
	private float delayForDestroy = 0.0f;

	public float IncrementRadious = 0.1f;
	public float MaximumRadious = 2.0f;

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

		Rat rat = other.gameObject.GetComponent<Rat>();

		if (rat == null)
			return;

		// Rats already hurt by any trap, or grabbed, reacting or dying, are ignored.
		if (rat.SpringTrapData.Damage || rat.GlueTrapData.Damage || rat.LandMineeData.Damage || rat.FireCrackerData.Damage ||
			rat.CurrentRatState == RatState.Grab || rat.CurrentRatState == RatState.ReactOnMP3 ||
			rat.CurrentRatState == RatState.ReactOnRMP || rat.CurrentRatState == RatState.Death ||
			rat.CurrentRatState == RatState.ReactOnSimpleDeath)
		{
			return;
		}

		if(other.gameObject.tag == "Rat" && !IsRatTrigger && rat.RatType != RatType.HoodRat)
		{
			IsRatTrigger = true;

			collider.enabled = false;

			SphereCollider = this.gameObject.GetComponent<SphereCollider>();
			SphereCollider.enabled = true;

			ExplosionEffect.SetActive(true);
		}
		
		// Also runs for the rat that set the mine off; disabling its collider and setting its
		// LandMineeData flag keep it from being hit again.
		if(other.gameObject.tag == "Rat" && IsRatTrigger && rat.RatType != RatType.HoodRat)
		{
			PlayTrapAudioClip();

			other.GetComponent<Collider>().enabled = false;
			
			rat.DoDamage((int)DamageFactor, DamageType.LandMine, 0);
			rat.LandMineeData.Damage = true;
		}

	}

	private void FixedUpdate()
	{
		if(IsRatTrigger && !IsGamePaused)
		{
			delayForDestroy += Time.deltaTime;

			SphereCollider.radius += IncrementRadious;
			if(SphereCollider.radius > MaximumRadious)
			{
				IsTrapActive = false;
				SphereCollider.enabled = false;
			}
			
			if(delayForDestroy >= DelayForLandMineToDestroy)
			{
				delayForDestroy = 0;
				DestroyTrap();
			}
		}
	}
}
