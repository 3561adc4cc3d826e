/*
 * Firecracker trap that, once armed, takes one qualifying rat, makes it grab the firecracker, then
 * removes the rat and shows an explosion where it was caught. TrapActivationComplete enables the
 * trigger and adds the object to the wave manager's food items. OnTriggerEnter captures the rat,
 * disarms the trap, stops the rat and points its Target here. FixedUpdate then advances three
 * timers while IsRatTrigger is set and the game isn't paused, and runs the grab, the explosion and
 * finally DestroyTrap; the first two run once each, guarded by their flags.
 */
using UnityEngine;

public class FireCracker : RatTrap
{
    #region public variables

    public GameObject Spark;
    public GameObject FireCrackerExplotion;
    public AudioClip ExplosionSound;
    
    #endregion public variables
    #region private variables
    
    /// <summary>
    /// The rat captured in OnTriggerEnter; the FixedUpdate reactions act on it and skip their work
    /// while it is null.
    /// </summary>
    private Rat      rat;
    /// <summary>
    /// Rat position at capture, where ReactionForTrap later places the explosion object.
    /// </summary>
    private Vector3  expotionPoint;
    /// <summary>
    /// Seconds since capture; all three grow together in FixedUpdate but are compared against
    /// different limits from the rat's FireCrackerData.
    /// </summary>
    private float    delayForTrapReaction;
    private float    delayForRatReaction;
    private float    delayForDestroy;

    /// <summary>
    /// Set when each reaction runs, so FixedUpdate triggers it only once per capture.
    /// </summary>
    private bool     reactOnRat;
    private bool     reactOnTrap;
    #endregion private variables
    
    protected override void TrapActivationComplete()
    {
        collider.enabled = true;
        // The object is listed among food items only once armed; OnTriggerEnter removes it again
        // on capture.
        RatWaveManager.Instance.AddFireCrackerToFoodItems(gameObject);
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if(!IsTrapActive)
            return;

        if(other.gameObject.tag == "Rat")
        {
            rat            = other.gameObject.GetComponent<Rat>();
            expotionPoint  = rat.gameObject.transform.position;
            
            if(rat != null)
            {
                // A rat already held by any trap, grabbing, under an RMP or MP3 reaction, or dying
                // is ignored, so one rat is never caught twice.
                if(rat.SpringTrapData.Damage || 
                   rat.GlueTrapData.Damage || 
                   rat.LandMineeData.Damage || 
                   rat.FireCrackerData.Damage || 
                   rat.CurrentRatState == RatState.Grab || 
                   rat.CurrentRatState == RatState.ReactOnMP3 || 
                   rat.CurrentRatState == RatState.ReactOnRMP || 
                   rat.CurrentRatState == RatState.Death || 
                   rat.CurrentRatState == RatState.ReactOnSimpleDeath)
                    return;
            
                // Only a non-HoodRat with an active target is captured; any other rat leaves the
                // trap armed for the next one.
                if(rat.Target != null && rat.Target.activeSelf && rat.RatType != RatType.HoodRat)
                {                    
                    IsRatTrigger   = true;
                    // Disarming and disabling the collider here keeps a second rat from triggering
                    // while the timers run.
                    IsTrapActive   = false;
                    collider.enabled = false; 
                    RatWaveManager.Instance.RemoveFireCrackerToFoodItems(gameObject);
                    rat.StopNavMeshAgent();
                    rat.FireCrackerData.Damage = true;
                    // The trap's lifetime is taken from the captured rat's data, so it can differ
                    // from rat to rat.
                    DelayForDestroyTrap = rat.FireCrackerData.DelayForTrapDestroy;
                    
                    // A rat heading for other food has that food released and its Target set to
                    // this firecracker, which is then marked as targeted.
                    if(rat.Target != null && rat.Target != gameObject)
                    {
                        GameObject target = rat.Target;
                        Food food         = target.GetComponent<Food>();
                        food.isTargeted   = false;

                        rat.Target        = gameObject;
                        GetComponent<Food>().isTargeted = true;                   
                        // With its own collider off, the held rat raises no further trigger
                        // contacts.
                        rat.GetComponent<Collider>().enabled = false;
                    }
                }                
            }
        }
    }
    
    private void ReactOnRat()     
    {
        if(rat != null)
            rat.GrabFood();
    }
    
    private void ReactionForTrap()
    {
        renderer.enabled = false;
        Spark.SetActive(false);
        FireCrackerExplotion.transform.position = expotionPoint;
        FireCrackerExplotion.SetActive(true);
        MasterAudio.PlaySound(ExplosionSound.name);
    }

    private void DestroyRat()
    {
        if(rat != null)
            rat.DestroyRat(DamageType.FireCracker);
    }
    
    private void FixedUpdate()
    {
        if(IsRatTrigger && !IsGamePaused)
        {
            delayForTrapReaction += Time.deltaTime;
            delayForRatReaction  += Time.deltaTime;
            delayForDestroy      += Time.deltaTime;

            if(rat != null && !reactOnRat && delayForRatReaction >= rat.FireCrackerData.ReactionDelayForRat)
            {
                reactOnRat = true;
                ReactOnRat();
            }

            // After the rat's trap delay, the rat is removed with FireCracker damage and the
            // explosion is shown at the capture point.
            if(rat != null && !reactOnTrap && delayForTrapReaction >= rat.FireCrackerData.ReactionDelayForTrap)
            {
                reactOnTrap = true;
                DestroyRat();
                ReactionForTrap();
            }            

            // The lifetime set in OnTriggerEnter ends the trap; the counter is reset before
            // DestroyTrap.
            if(delayForDestroy >= DelayForDestroyTrap)
            {
                delayForDestroy = 0;
                DestroyTrap();
            }
        }        
    }

}//end of class
