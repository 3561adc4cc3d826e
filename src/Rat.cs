/*
 * Drives one rat: it runs on a NavMeshAgent to its target food or cheese, grabs it and runs to the
 * exit, and reacts to taps, swipes, traps and RMP/MP3 effects. Each state change saves _prevState,
 * sets _currentState and calls UpdateAnimation, which flips Animator bools named after the
 * RatState values. Damage enters through DoDamage or DoDamageOnSwipe and adds up in _damage.
 * CheckDamageAndUpdateState then either takes a death path or starts a delayed hit reaction, and
 * ReactionAnimationCompleted later resumes from it. FixedUpdate times the RMP and MP3 reactions,
 * which end by handing the rat to the wave manager or restoring its earlier state. Initialize must
 * run first, since it fetches the singletons and the VFX player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rat : MonoBehaviour
{
    /// <summary>
    /// Degrees per second passed to RotateTowards in Update while turning toward the exit or during
    /// MP3.
    /// </summary>
    public float 					 RotationSpeed        = 200;

    public RatType                   RatType;
    public float                     Speed;
    public float                     Acceleration;
    public float                     AngularSpeed;
    /// <summary>
    /// Damage threshold; once _damage reaches it the rat counts as killed.
    /// </summary>
    public int                       DamageFactor         = 100;
    /// <summary>
    /// Blink runs DeathBlinkCount * 2 + 1 toggles BlinkOnOffTime seconds apart; with 3 and 0.1 that
    /// is 7 toggles over about 0.7 s.
    /// </summary>
    public int                       DeathBlinkCount      = 3;
    public float                     BlinkOnOffTime       = 0.1f;
    
    /// <summary>
    /// Seconds in the RMP state before the ash effect starts; MP3ReactDelay plays the same role for
    /// MP3.
    /// </summary>
    public float                     RMPReactDelay        = 2;
    public float                     MP3ReactDelay        = 7;

    /// <summary>
    /// Per-trap data: the Damage flag marks the rat as held by that trap, and the traps read their
    /// delays and lifetime from here.
    /// </summary>
    public TrapData                  SpringTrapData       = new TrapData();
    public TrapData                  GlueTrapData         = new TrapData();
    public TrapData                  FireCrackerData      = new TrapData();
    public TrapData                  LandMineeData        = new TrapData();

    public List<Renderer>            RatRenderer;
    public AudioClip                 SpawnClip;
    public AudioClip                 TapClip;
    public AudioClip                 GrabingFoodClip;

    public DamageType                LatestDamage;
    public NavMeshAgent              NavAgent;
    public Animator                  RatAnimator;

    public GameObject                HelthPref;
    public Transform                 HelthPoint;
    public GameObject                Target;

    [HideInInspector]
    public Vector3                   SpawnPoint;
    [HideInInspector]
    public Vector3                   ExitPoint;

    #region private variables

    /// <summary>
    /// When false and a Target exists, death and RMP/MP3 reactions clear the target food's
    /// isTargeted flag.
    /// </summary>
    private bool                     _alreadyAteFood;
    private GameSettings             _gameSettings;
    private Vector3                  _direction;
    private Quaternion               _lookRotation;

    private RatState                 _prevState;
    /// <summary>
    /// Action saved by React when a hit reaction starts and resumed by ReactionAnimationCompleted.
    /// </summary>
    private RatState                 _interruptedAction;

    private RatVfxPlayer             _ratVfxPlayer;

    /// <summary>
    /// Set by Dead and DeadBySpringTrap; the other death paths and OnGlueTrapAnimationComplete
    /// return early while it is set.
    /// </summary>
    private bool 					 _isDead;

    #endregion  
    #region protected variables

    protected RatWaveManager         _ratSpawner;

    /// <summary>
    /// Accumulated damage, compared with DamageFactor to decide death and whether a kill is
    /// counted.
    /// </summary>
    protected int                    _damage;
    
    /// <summary>
    /// False while paused; Update then does nothing.
    /// </summary>
    protected bool                   _isRunning;
    protected bool                   _ratReachedCheese;
    protected bool                   _ratReachedFood;
   
    protected RatState               _currentState;
    
    /// <summary>
    /// Seconds in the RMP or MP3 state, advanced in FixedUpdate and reset between the two phases of
    /// each reaction.
    /// </summary>
    protected float                  _rmpReactTime;
    protected float                  _mp3ReactTime;
    
    /// <summary>
    /// True from the start of the RMP/MP3 effect until its end, splitting each reaction into two
    /// timed phases.
    /// </summary>
    private bool                     reactOnRMP;
    private bool                     reactOnMP3;

    private float                    prevNavAgentSpeed;

    #endregion protected variables
  
    #region public properties
    
    public RatState CurrentRatState {get{return _currentState;} set{_currentState = value;}}
    
    #endregion public properties
    #region public methods

    /// <summary>
    /// Target must already be set, since the rat faces it at once and RunToFood paths to it.
    /// </summary>
    public void Initialize()
    {
        transform.LookAt(Target.transform);
        NavAgent.speed         = Speed;
        NavAgent.acceleration  = Acceleration;
        NavAgent.angularSpeed  = AngularSpeed;
        _gameSettings          = GameSettings.Instance;
        _ratSpawner            = RatWaveManager.Instance;
        RunToFood();
        MasterAudio.PlaySound3DAtTransform(SpawnClip.name, gameObject.transform);
        _isRunning             = true;
        _ratVfxPlayer          = GetComponent<RatVfxPlayer>();
        _mp3ReactTime          = 0;
    }

    /// <summary>
    /// Freezes the rat: Update skips its logic, the agent stops if enabled and the animator speed
    /// drops to 0; Resume undoes each step.
    /// </summary>
    public void Pause()
    {
        _isRunning         = false;
        if(NavAgent.enabled)
            NavAgent.Stop(true);
        RatAnimator.speed  = 0;
    }

    public void Resume()
    {
        _isRunning         = true;
        if(NavAgent.enabled)
            NavAgent.Resume();
        RatAnimator.speed  = 1;
    }

    public void DoDamage(int damageFactor, DamageType damageType, float delay)
    {                
        // Dying rats and rats under an RMP or MP3 reaction ignore further damage.
        if(_currentState == RatState.Death || _currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;
 
        LatestDamage = damageType;
            
        if(this != null)
        {
            // Each damage type maps to a reaction state. A tap during an ongoing tap reaction is
            // dropped. LandMine and Swipe map to ReactOnSimpleDeath, which
            // CheckDamageAndUpdateState turns into Dead at once.
            if(damageType == DamageType.Tap)
            {
                if(_currentState == RatState.ReactOnTap)
                    return;
                MasterAudio.PlaySound3DAtTransform(TapClip.name, gameObject.transform);
                
                _ratVfxPlayer.PlayRatHitVfx();
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnTap, delay);
            }    
            else if(damageType == DamageType.SpringTrap)
            {
                _ratVfxPlayer.PlayRatSpringTrapVfx();
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnSpringTrap, delay);
            }  
            else if(damageType == DamageType.GlueTrap)
            {
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnGlueTrap, delay);
            }
            else if(damageType == DamageType.LandMine)
            {
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnSimpleDeath, delay);
            }
            else if(damageType == DamageType.RMP)
            {
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnRMP, delay);
            }
            else if(damageType == DamageType.MP3)
            {
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnMP3, delay);
            }  
            else if(damageType == DamageType.Swipe)
            {
                if(_currentState == RatState.Death)
                    return;

                _ratVfxPlayer.PlayRatSwipeVfx();
                CheckDamageAndUpdateState(damageFactor, RatState.ReactOnSimpleDeath, delay);
            }             
        }                                                           
    }

    public void DoDamageOnSwipe(int damageFactor, DamageType damageType, SwipeGesture gesture, float delay)
    {                
        if(_currentState == RatState.Death || _currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;
        
        LatestDamage = damageType;
        
        // A swipe kills only when it brings _damage up to DamageFactor. With DamageFactor 100 and
        // _damage 40, a 60 swipe kills and flings the rat, while a 50 swipe takes the tap reaction
        // below.
        if(damageType == DamageType.Swipe && this != null && _damage + damageFactor >= DamageFactor)
        {
            if(_currentState == RatState.Death)
                return;
            
            _ratVfxPlayer.PlayRatSwipeVfx();
            MasterAudio.PlaySound3DAtTransform(TapClip.name, gameObject.transform);
            
            CheckDamageAndUpdateState(damageFactor, RatState.ReactOnSimpleDeath, delay);

            // A non-kinematic body with a solid collider lets the impulse below throw the rat
            // physically.
            transform.rigidbody.isKinematic  = false;
            transform.collider.isTrigger     = false;

            // The impulse is one unit up plus one unit along the swipe on the ground plane: Up is
            // +z, Down -z, Right +x, Left -x.
            switch(gesture.Direction)
            {
            case FingerGestures.SwipeDirection.Up:
                transform.rigidbody.AddForce(0, 1, 1, ForceMode.Impulse);
                break;
            case FingerGestures.SwipeDirection.Down:
                transform.rigidbody.AddForce(0, 1, -1, ForceMode.Impulse);
                break;
            case FingerGestures.SwipeDirection.Right:
                transform.rigidbody.AddForce(1, 1, 0, ForceMode.Impulse);
                break;
            case FingerGestures.SwipeDirection.Left:
                transform.rigidbody.AddForce(-1, 1, 0, ForceMode.Impulse);
                break;       
            }                   
        }
        else
        {
            MasterAudio.PlaySound3DAtTransform(TapClip.name, gameObject.transform);
            _ratVfxPlayer.PlayRatHitVfx();
            CheckDamageAndUpdateState(damageFactor, RatState.ReactOnTap, delay);
        }                                                  
    }
    
    #endregion public methods

   
    #region private methods
     
    private void PlayAudio(AudioClip clipFile)
    {
        audio.Stop ();
        audio.clip = clipFile;
        audio.Play ();
    }
    
    /// <summary>
    /// Does nothing during RMP or MP3. Cheese is taken only after OnTriggerEnter set
    /// _ratReachedCheese, while a food item is taken and the rat then heads for the exit.
    /// </summary>
    protected virtual void OnGrabAnimationCompleted()
    {	
        if(_currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;
              
        if(Target != null && _ratReachedCheese && Target.tag == "Cheese")
        {
            Target.SetActive(false);
            _ratSpawner.RatGrabbedCheese();
        }

        if(Target != null && Target.tag == "FoodItem")
        {
            Target.SetActive(false);
            _ratSpawner.RatGrabbedFood();
            RunAway();
        }
    }    
    
    /// <summary>
    /// Called at the end of a hit reaction. Continues whatever _interruptedAction was saved in
    /// React; when that is None, nothing is resumed here.
    /// </summary>
    private void ReactionAnimationCompleted()
    {
        if(_currentState == RatState.Death || _currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;

        // Grab restarts without resuming the agent, because GrabFood stops it anyway; the other
        // resumed actions restart the agent first.
        if(NavAgent != null)
        {
            switch(_interruptedAction)
            {
            case RatState.Grab:

                GrabFood();
                break;
                
            case RatState.RunToFood:
                
                NavAgent.Resume();
                RunToFood();
                break;
                
            case RatState.Turn:
                
                NavAgent.Resume();
                Turn();
                break;
                
            case RatState.RunAway:
                
                NavAgent.Resume();
                RunAway();
                break;
            }  
        }
    }

    private void OnDeathAnimationCompleted()
    {                 
        NavAgent.enabled = false;
        
        // Clears the food's isTargeted mark, which the traps also set when they retarget a rat.
        if(!_alreadyAteFood && Target != null)
        {           
            Food food = Target.GetComponent<Food>();
            food.isTargeted = false;
        }
        
        StartCoroutine(Blink());            
        _ratSpawner.DestroyRat(gameObject);    
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Contacts are ignored while grabbing or reacting to a tap, RMP or MP3. Only the rat's own
        // Target counts, and _ratReachedFood keeps a second grab from starting.
        if(_currentState == RatState.Grab || _currentState == RatState.ReactOnTap || _currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            return;

        if(other.gameObject.tag == "Cheese" && other.gameObject == Target && _ratReachedFood == false)
        {            
            _ratReachedFood   = true;
            _ratReachedCheese = true;
            GrabFood();            
        }         
        else if(other.gameObject.tag == "FoodItem" && other.gameObject == Target && _ratReachedFood == false)
        {
            _ratReachedFood = true;
            GrabFood();    
        }       
    }
    
    private void Update()
    {
        if(!_isRunning)
            return;
      
        if(_currentState == RatState.RunAway)
        {
            // The exit counts as reached within 0.2 units of ExitPoint, checked every frame while
            // running away.
            if(Vector3.Distance(transform.position, ExitPoint) < 0.2f)
            {
                GoalAchieved();
            }           
        }
        else if(_currentState == RatState.Turn)
        {
            // Turning stops when the angle is exactly zero, which RotateTowards reaches once the
            // remaining angle is below one step. At 200°/s and 1/60 s frames, a 90° turn takes 27
            // frames before RunAway.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
            if(Quaternion.Angle(transform.rotation, _lookRotation) == 0)
            {
                RunAway();
            }
        }
        else if(_currentState == RatState.ReactOnMP3)
        {
            // During MP3 the rat turns toward the _lookRotation set in DeadByMP3, which faces its
            // spawn point.
            if(Quaternion.Angle(transform.rotation, _lookRotation) != 0)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
            }
        }        
    }

    private void FixedUpdate()
    {
        // RMP timeline: after RMPReactDelay the ash effect starts and the timer resets. From 0.4 s
        // on, the renderers are hidden, though a HoodRat still below DamageFactor stays visible.
        // At 4 s the effect stops and the rat is destroyed or restored.
        if(_currentState == RatState.ReactOnRMP)
            _rmpReactTime += Time.fixedDeltaTime;

        if(_currentState == RatState.ReactOnRMP && !reactOnRMP && _rmpReactTime >= RMPReactDelay)
        {
            reactOnRMP = true;
            _rmpReactTime = 0;
            _ratVfxPlayer.PlayRMPAshFX();

            if(!_alreadyAteFood && Target != null)
            {           
                Food food = Target.GetComponent<Food>();
                food.isTargeted = false;
            }
        }

        if(_currentState == RatState.ReactOnRMP && reactOnRMP && _rmpReactTime >= .4f)
        {   
            if (RatType == RatType.HoodRat && _damage < DamageFactor) 
            {
                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = true;
                }
            }
            else
            {
                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = false;
                }
            }
        }

        // A rat whose damage reached DamageFactor goes to the wave manager. Otherwise the swap
        // returns it to the state saved by DeadByRMP, which skips over a tap reaction.
        if(_currentState == RatState.ReactOnRMP && reactOnRMP && _rmpReactTime >= 4)
        {
            reactOnRMP = false;
            _rmpReactTime = 0;
            _ratVfxPlayer.StopRMPAshFX();
            
            if(_damage >= DamageFactor)
            {
                _ratSpawner.DestroyRat(gameObject);
            }
            else
            {
                NavAgent.Resume();
                RatState temp = _currentState;
                _currentState = _prevState;
                _prevState    = temp;
                UpdateAnimation();

                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = true;
                }
            }
        }

        // MP3 timeline: after MP3ReactDelay, 7 s by default, the renderers are hidden (shown for a
        // surviving HoodRat) and the MP3 effect plays. Once a further 3 s have passed, it stops
        // and the rat is destroyed or sent back to its target.
        if(_currentState == RatState.ReactOnMP3)
            _mp3ReactTime += Time.fixedDeltaTime;

        if(_currentState == RatState.ReactOnMP3 && _mp3ReactTime >= MP3ReactDelay && !reactOnMP3)
        {
            if (RatType == RatType.HoodRat && _damage < DamageFactor) 
            {
                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = true;
                }
            }
            else
            {
                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = false;
                }
            }

            reactOnMP3 = true;
            _mp3ReactTime = 0;
            _ratVfxPlayer.PlayMP3FX();

            if(!_alreadyAteFood && Target != null)
            {           
                Food food = Target.GetComponent<Food>();
                food.isTargeted = false;
            }
        }
        
        if(_currentState == RatState.ReactOnMP3 && _mp3ReactTime > 3 && reactOnMP3)
        {
            reactOnMP3 = false;
            _mp3ReactTime = 0;           
            _ratVfxPlayer.StopMP3FX();
            
            if(_damage >= DamageFactor)
            {
                _ratSpawner.DestroyRat(gameObject);
            }
            else
            {
                NavAgent.Resume();
                // ResetMP3Actions sets both states to RunToFood and sets the animator bools
                // itself, so the swap keeps RunToFood and UpdateAnimation changes nothing.
                ResetMP3Actions();
                RatState temp = _currentState;
                _currentState = _prevState;
                _prevState    = temp;
                UpdateAnimation();

                foreach (Renderer item in RatRenderer) 
                {
                    item.enabled = true;
                }
            }
        }
    }
    #endregion private methods   
    #region public methods
    
    /// <summary>
    /// Ignored once in Death; Dead also returns early if _isDead is already set.
    /// </summary>
    public void KillRat()
    {
        if(_currentState != RatState.Death)            
            Dead();
    }    

    private IEnumerator DeadAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Dead();
    }
    
    /// <summary>
    /// The Death check is made when the coroutine is scheduled; when it fires, Dead's _isDead guard
    /// stops a second kill count.
    /// </summary>
    public void KillRatAfterDelay(float delay)
    {
        if(_currentState != RatState.Death)            
            StartCoroutine(DeadAfterDelay(delay));
    }
    
    /// <summary>
    /// Speed values are re-applied because GrabFood and other stop paths zero acceleration and
    /// angular speed.
    /// </summary>
    public virtual void RunToFood()
    {
        _prevState = _currentState;
        _currentState = RatState.RunToFood;
        UpdateAnimation();
        
        if(Target != null)
        {
            NavAgent.SetDestination(Target.transform.position);  
            NavAgent.Resume();
            NavAgent.speed         = Speed;
            NavAgent.acceleration  = Acceleration;
            NavAgent.angularSpeed  = AngularSpeed;
        }
    }
    
    public void GrabFood()
    {
        _prevState    = _currentState;
        _currentState = RatState.Grab;
        UpdateAnimation();

        MasterAudio.PlaySound3DAtTransform(GrabingFoodClip.name, gameObject.transform);

        // With acceleration and angular speed at zero the rat stays in place while grabbing, until
        // RunToFood, RunAway or ResumeNavMeshAgent restore them.
        NavAgent.Stop(true);
        NavAgent.acceleration  = 0;
        NavAgent.angularSpeed  = 0;
    }
    
    protected virtual void Turn()
    {
        NavAgent.Stop(true);
        _prevState           = _currentState;
        _currentState        = RatState.Turn;
        UpdateAnimation();
        // Direction to the exit; Update rotates toward it and calls RunAway once aligned.
        _direction           = (ExitPoint - transform.position).normalized;
        _lookRotation        = Quaternion.LookRotation(_direction);
    }
    
    protected virtual void RunAway()
    {               
        // Ignored during an RMP or MP3 reaction, so a grab completing then doesn't send the rat
        // away.
        if (NavAgent != null && _currentState != RatState.ReactOnRMP && _currentState != RatState.ReactOnMP3) 
        {
            NavAgent.Resume();
            NavAgent.speed         = Speed;
            NavAgent.acceleration  = Acceleration;
            NavAgent.angularSpeed  = AngularSpeed;
            _prevState    = _currentState;
            _currentState = RatState.RunAway;
            UpdateAnimation();
            NavAgent.SetDestination(ExitPoint);
            NavAgent.transform.LookAt(ExitPoint);
        }
    }
    private void CheckDamageAndUpdateState(int damageFactor, RatState desiredState, float delay)
    {
        // Damage is added before the check. With DamageFactor 100 and two 50-point taps, the first
        // shows a health label and a reaction, and the second reaches 100 and calls Dead.
        _damage += damageFactor;
        
        // The agent keeps moving on an RMP hit here; DeadByRMP stops it itself.
        if(NavAgent != null && desiredState != RatState.ReactOnRMP)
            NavAgent.Stop(true);
        
        // RMP, MP3, glue and simple-death states take their death path even below DamageFactor.
        // The RMP, MP3 and glue paths count a kill only once _damage has reached it, while
        // ReactOnSimpleDeath goes to Dead.
        if(_damage >= DamageFactor || desiredState == RatState.ReactOnRMP || desiredState == RatState.ReactOnSimpleDeath || desiredState == RatState.ReactOnMP3 || desiredState == RatState.ReactOnGlueTrap)
        {          
            if(this != null)
            {
                if(desiredState == RatState.ReactOnSpringTrap)
                    DeadBySpringTrap();
                else if(desiredState == RatState.ReactOnGlueTrap)
                    {
                        if(NavAgent != null)
                        {
                            NavAgent.Stop(true);
                            NavAgent.acceleration  = 0;
                            NavAgent.angularSpeed  = 0;
                        }
                        DeadByGlueTrap();
                    }
                else if(desiredState == RatState.ReactOnRMP)
                    DeadByRMP();
                else if(desiredState == RatState.ReactOnMP3)
                    DeadByMP3();
                else
                {
                    Dead();
                }
            }
        }
        else if(HelthPoint != null)
        {
            // Non-lethal hit: a health label with the damage appears at HelthPoint, facing the
            // camera, and tweens 0.2 units up; React then starts the reaction state.
            var HPrefEffect = (GameObject)Instantiate(HelthPref, HelthPoint.position, Camera.main.transform.rotation);
            var helthLabel  = HPrefEffect.GetComponent<Health>();  
            helthLabel.SetHealth(damageFactor);
            helthLabel.PlayTweenPosition(HelthPoint.position, new Vector3(HelthPoint.position.x, HelthPoint.position.y+0.2f, HelthPoint.position.z));
            StartCoroutine(React(desiredState, delay));
        }
    }
    
    /// <summary>
    /// Waits delay seconds after stopping the agent, then switches to the reaction state unless an
    /// RMP or MP3 reaction began meanwhile. Only None, RunToFood, Grab, RunAway or Turn are saved as
    /// the action to resume.
    /// </summary>
    IEnumerator React(RatState desiredState, float delay)
    {

        if(_currentState == RatState.ReactOnRMP || _currentState == RatState.ReactOnMP3)
            yield return new WaitForSeconds(0);

        NavAgent.Stop(true);
        yield return new WaitForSeconds(delay);
        
        if(this != null && _currentState != RatState.ReactOnRMP && _currentState != RatState.ReactOnMP3)
        {
            // Reaction states are not saved, so a hit during another reaction resumes the action
            // saved before the first one.
            if(_currentState == RatState.None || 
               _currentState == RatState.RunToFood ||
               _currentState == RatState.Grab ||
               _currentState == RatState.RunAway ||
               _currentState == RatState.Turn)
            {
                _interruptedAction = _currentState;
            }
            
            _prevState = _currentState;
            _currentState = desiredState;
            UpdateAnimation();
        }
    }
    
    private void GoalAchieved()
    {          
        // Reaching the exit during RMP or MP3 is ignored; otherwise the wave manager is told with
        // this object.
        if(_currentState != RatState.ReactOnRMP && _currentState != RatState.ReactOnMP3)
        {
            NavAgent.Stop(true);

            _ratSpawner.RatGoalAchieved(gameObject);
        }
    }
    
    /// <summary>
    /// Sets the Death state and records the kill once; _isDead keeps a later delayed kill from
    /// counting it again.
    /// </summary>
    private void Dead()
    {
		if (_isDead) {
			return;
		}
        _isDead = true;
        NavAgent.Stop(true);
        NavAgent.acceleration  = 0;
        NavAgent.angularSpeed  = 0;            
        _prevState    = _currentState;
        _currentState = RatState.Death; 
        UpdateAnimation();
        _ratSpawner.UpdateRatKillCount(LatestDamage);
    }

    private void DeadBySpringTrap()
    {
        if (_isDead) {
			return;
		}
        _isDead = true;
        NavAgent.Stop(true);            
        _prevState = _currentState;
        _currentState = RatState.ReactOnSpringTrap;            
        UpdateAnimation();
        _ratSpawner.UpdateRatKillCount(LatestDamage);
    }

    /// <summary>
    /// This path leaves _isDead unset; whether the rat dies is decided in
    /// OnGlueTrapAnimationComplete.
    /// </summary>
    private void DeadByGlueTrap()
    {
        if (_isDead) {
			return;
		}
        NavAgent.Stop(true);  
        _prevState    = _currentState;       
        _currentState = RatState.ReactOnGlueTrap;            
        UpdateAnimation();
        if(_damage >= DamageFactor)
            _ratSpawner.UpdateRatKillCount(LatestDamage);
    }

    private void DeadByRMP()
    {
        if (_isDead) {
			return;
		}
        NavAgent.Stop(true);
        RatAnimator.StopPlayback();

        // If this interrupts a tap reaction, the tap bool is cleared by hand and _prevState keeps
        // the state before the tap, so the RMP ending restores that state.
        if(_currentState == RatState.ReactOnTap)
        {
            RatAnimator.SetBool(_currentState.ToString(), false);
        }
        else
        {
            _prevState       = _currentState;
        }

        _currentState    = RatState.ReactOnRMP; 
        UpdateAnimation();
        
        if(_damage >= DamageFactor)
        {
            _ratSpawner.UpdateRatKillCount(LatestDamage);
        }
    }

    private void DeadByMP3()
    {
        if (_isDead) {
			return;
		}
        StopNavMeshAgent();

        if(_currentState == RatState.ReactOnTap)
        {
            RatAnimator.SetBool(_currentState.ToString(), false);
        }
        else
        {
            _prevState       = _currentState;
        }

        _currentState    = RatState.ReactOnMP3;    
        // Direction to the spawn point on the ground plane, with y dropped, used by Update to turn
        // the rat during MP3.
        _direction = new Vector3(SpawnPoint.x - transform.position.x ,0, SpawnPoint.z - transform.position.z).normalized;
        _lookRotation        = Quaternion.LookRotation(_direction);
        
        if(_damage >= DamageFactor)
        {
            _ratSpawner.UpdateRatKillCount(LatestDamage);
        }

        // A HoodRat walks back toward its spawn point at 5% of Speed, so a Speed of 3 becomes
        // 0.15.
        if(RatType == RatType.HoodRat)
        {
            NavAgent.SetDestination(SpawnPoint);
            ResumeNavMeshAgent();
            NavAgent.speed         = NavAgent.speed * 0.05f;
        }

        UpdateAnimation();
    }

    private void ResetMP3Actions()
    {
        // Target must be non-null here. The reach flags are cleared so that OnTriggerEnter can
        // start a new grab when the rat arrives.
        _direction           = (Target.transform.position - transform.position).normalized;
        _lookRotation        = Quaternion.LookRotation(_direction);

        _ratReachedFood   = false;
        _ratReachedCheese = false;
        
        _prevState    = RatState.RunToFood;
        _currentState = RatState.RunToFood;       
        RatAnimator.SetBool(RatState.ReactOnMP3.ToString(), false);
        RatAnimator.SetBool(RatState.Grab.ToString(), false);
        RatAnimator.SetBool(_currentState.ToString(), true);
        ResumeNavMeshAgent();
        NavAgent.SetDestination(Target.transform.position);
    }

    public void OnGlueTrapAnimationComplete()
    {
        if(_currentState == RatState.ReactOnMP3 || _currentState == RatState.ReactOnRMP)
            return;

        // If damage reached DamageFactor the rat dies; otherwise it regains speed and the swap
        // returns it to the state before the glue reaction.
        if(_damage >= DamageFactor)
        {
            if (_isDead) {
    			return;
    		}
            NavAgent.Stop(true);           
            _prevState    = _currentState;
            _currentState = RatState.Death;
            UpdateAnimation();
        }
        else
        {          
            NavAgent.Resume();
            NavAgent.speed         = Speed;
            NavAgent.acceleration  = Acceleration;
            NavAgent.angularSpeed  = AngularSpeed; 

            RatState temp = _currentState;
            _currentState = _prevState;
            _prevState    = temp;
            UpdateAnimation();
        }
    }

    public void StopNavMeshAgent()
    {
        NavAgent.Stop(true);
        NavAgent.acceleration = 0;
        NavAgent.angularSpeed = 0;
    }

    public void ResumeNavMeshAgent()
    {
        NavAgent.Resume();
        NavAgent.speed         = Speed;
        NavAgent.acceleration  = Acceleration;
        NavAgent.angularSpeed  = AngularSpeed; 
    }

    /// <summary>
    /// Counts the kill with the given type and hands the object to the wave manager, without
    /// passing through any death state.
    /// </summary>
    public void DestroyRat(DamageType damageType)
    {
        _ratSpawner.UpdateRatKillCount(damageType);
        _ratSpawner.DestroyRat(gameObject);
    }

    IEnumerator Blink()
    {            
        for (int i = 0; i <= DeathBlinkCount * 2; i++)
        {   
            foreach (Renderer item in RatRenderer) 
            {
                item.enabled = !item.enabled;
            }

            yield return new WaitForSeconds(BlinkOnOffTime);
        }        
    }    
    private void UpdateAnimation()
    {
        // Animator parameters are named after RatState values; nothing changes when both states
        // are equal.
        if(_currentState != _prevState)
        {
            RatAnimator.SetBool(_prevState.ToString(), false);
            RatAnimator.SetBool(_currentState.ToString(), true);
        }
    }
}
#endregion public methods
