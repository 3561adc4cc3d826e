/*
 * Glue trap that holds one qualifying rat, damages it after a delay and releases it just before
 * the trap is removed. OnTriggerEnter captures the rat, disarms the trap and disables both
 * colliders. FixedUpdate then counts time while IsRatTrigger is set and the game isn't paused. It
 * calls ReactOnRat once after the rat's glue reaction delay and, at the trap lifetime, re-enables
 * the rat and calls DestroyTrap.
 */
using UnityEngine;

public class GlueTrap : RatTrap
{
    #region private variables
    
    private Rat         rat;
    private float       delayForTrapReaction;
    private float       delayForRatReaction;
    private float       delayForDestroy;
    
    private bool        reactOnTrap;
    private bool        reactOnRat;

    #endregion private variables

    protected override void TrapActivationComplete()
    {        
        collider.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {       
        if(!IsTrapActive)
            return;

        if(other.gameObject.tag == "Rat")
        {
            rat = other.gameObject.GetComponent<Rat>();            

            // Rats already held by any trap, or in a grab, RMP, MP3 or death state, are skipped.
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

            // HoodRat types are never stuck; any other rat is captured and its glue flag stays set
            // until EnableRatCollider clears it.
            if(rat.RatType != RatType.HoodRat)
            {
                IsTrapActive   = false;
                IsRatTrigger   = true;
                collider.enabled = false;
                rat.GetComponent<Collider>().enabled = false;
                rat.GlueTrapData.Damage = true;
                // The lifetime comes from the captured rat's GlueTrapData.
                DelayForDestroyTrap = rat.GlueTrapData.DelayForTrapDestroy;                            
            }          
        }
    }

    private void ReactOnRat() 
    {
        PlayTrapAudioClip();

        // DamageFactor is cast to int; Rat.DoDamage turns GlueTrap damage into the glue reaction
        // with zero delay.
        if(rat != null)
            rat.DoDamage((int)DamageFactor, DamageType.GlueTrap, 0);
    }

    private void EnableRatCollider()
    {
        if(rat != null)
        {
            // Clearing the glue flag and re-enabling the collider lets other traps and triggers
            // affect this rat again.
            rat.GlueTrapData.Damage      = false;
            rat.GetComponent<Collider>().enabled = true;
        }
    }

    private void FixedUpdate()
    {
        if(IsRatTrigger && !IsGamePaused)
        {
            delayForRatReaction += Time.deltaTime;
            delayForDestroy     += Time.deltaTime;
               
            if(rat != null && !reactOnRat &&  delayForRatReaction >= rat.GlueTrapData.ReactionDelayForRat)
            {
                reactOnRat = true;
                ReactOnRat();
            }

            // Release happens before DestroyTrap, so the rat is freed in the same tick the trap
            // goes away.
            if(delayForDestroy >= DelayForDestroyTrap)
            {
                if(rat != null)
                    EnableRatCollider();

                delayForDestroy = 0;           
                DestroyTrap();
            }
        }        
    }

}//end of class
