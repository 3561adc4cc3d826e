/*
 * Shows hit feedback on a rat: each hit or trap method spawns an effect prefab heightOffset above
 * Target, parents it to Target so it follows, and tints RatRenderer's material, while the RMP and
 * MP3 methods only switch prebuilt objects on or off. Every tint returns to white through one
 * ResetAfterDelay coroutine, restarted by each new hit.
 */
using UnityEngine;
using System.Collections;
using SOLSANEXDebug;
public class RatVfxPlayer : MonoBehaviour {
	
	// Target to indicate damage taken
	public Transform Target;
	public GameObject TapHitVFX;
	public GameObject SwipeHitVFX;
	public GameObject SpringTrapVFX;
    public GameObject RMPVFX;
    public GameObject MP3VFX;

    public Renderer RatRenderer;

	// Colors to use as indication
	public Color tapIndicateColor;
	public Color swipeIndicateColor;
	public Color trapIndicateColor;
	public Color frozenIndicateColor;
	public float heightOffset = 0.5f;
	public float highlightDuration = 0.5f;
	public float crackerFreezeDuration = 0.5f;
	
	
	// Set default values
	public void Awake () {
		// Awake replaces any colors set in the Inspector with these values.
		tapIndicateColor = new Color (1.0f,0.3f,0.25f,1.0f);
		swipeIndicateColor = Color.red;
		trapIndicateColor = new Color (0.9f,1f,0.5f);
		frozenIndicateColor = new Color (0.0f,0.4f,0.9f);
	}
	
	public void PlayRatHitVfx()
	{
		if (Target != null)
		{
            // Only the height is offset; a target at y 1.0 with the default 0.5 spawns the effect
            // at y 1.5.
            Vector3 objPos = new Vector3(Target.position.x, Target.position.y + heightOffset, Target.position.z);
            GameObject effectInstance = Instantiate(TapHitVFX, objPos, Quaternion.identity) as GameObject;
            effectInstance.transform.parent = Target;
			
			RatRenderer.material.color = tapIndicateColor;
			// A new hit stops the earlier reset, so the tint lasts highlightDuration from the
			// latest hit.
			StopAllCoroutines ();
			StartCoroutine (ResetAfterDelay ());
		}
	}

	public void PlayRatSwipeVfx()
	{
        Vector3 objPos = new Vector3(Target.position.x, Target.position.y + heightOffset, Target.position.z);
        GameObject effectInstance = Instantiate(SwipeHitVFX, objPos, Quaternion.identity) as GameObject;
        effectInstance.transform.parent = Target;

        RatRenderer.material.color = swipeIndicateColor;
		StopAllCoroutines ();
		StartCoroutine (ResetAfterDelay ());
	}

	public void PlayRatSpringTrapVfx()
	{
		if (Target != null)
		{
            Vector3 objPos = new Vector3(Target.position.x, Target.position.y + heightOffset, Target.position.z);
            GameObject effectInstance = Instantiate(SpringTrapVFX, objPos, Quaternion.identity) as GameObject;
            effectInstance.transform.parent = Target;
			
			RatRenderer.material.color = trapIndicateColor;
			StopAllCoroutines ();
			StartCoroutine (ResetAfterDelay ());
		}
	}

	public void PlayCrackerFreezeFX()
	{
		if (Target != null)
		{
			Vector3 objPos = new Vector3(Target.position.x, Target.position.y + heightOffset, Target.position.z);

            // Uses the same prefab as the spring trap; only the frozen tint tells the two apart.
            GameObject effectInstance = Instantiate(SpringTrapVFX, objPos, Quaternion.identity) as GameObject;
            effectInstance.transform.parent = Target;
			
			RatRenderer.material.color = frozenIndicateColor;
			StopAllCoroutines ();
			StartCoroutine (ResetAfterDelay ());
		}
	}

    public void PlayRMPAshFX()
    {
        if (Target != null)
        {
            // These effects are toggled rather than instantiated, and do nothing until Target is
            // assigned.
            RMPVFX.SetActive(true);
        }
    }

    public void StopRMPAshFX()
    {
        if (Target != null)
        {
            RMPVFX.SetActive(false);
        }
    }

    public void PlayMP3FX()
    {
        if (Target != null)
        {
            MP3VFX.SetActive(true);
        }
    }

    public void StopMP3FX()
    {
        if (Target != null)
        {
            MP3VFX.SetActive(false);
        }
    }

    IEnumerator ResetAfterDelay()
	{
		// Waits highlightDuration seconds, 0.5 by default, of scaled game time.
		yield return new WaitForSeconds(highlightDuration);

        // Resets to plain white rather than to the material's earlier color.
        RatRenderer.material.color = Color.white;
	}
}
