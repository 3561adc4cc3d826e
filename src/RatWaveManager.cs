using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RatWaveManager
/// </summary>
public class RatWaveManager : MonoBehaviour
{
	#region PUBLIC_VAR
	public GameObject RegularRat;
	public GameObject PackRat;
	public GameObject SpeedyRat;
	public GameObject SoldierRat;
	public GameObject SmartyRat;
	public GameObject HoodRat;

	public int TotalRatsSpawned
	{
		get { return _totalRatsSpawned; }
		set { _totalRatsSpawned = value; }
	}

	public int TotalRatsEscaped
	{
		get { return _ratEscaped; }
		set { _ratEscaped = value; }
	}

	[HideInInspector]
	public int minimumRatKillCount;
	#endregion

	#region SERIALIZED_VAR
	/// <summary>
	/// The time between each wave.
	/// </summary>
	[Range(1,8)]
	public float timeBetweenWaves = 3;

	public bool DebugLog=false;

	public bool CanSpawnAtSamePoint=false;
	#endregion

	#region PRIVATE_VAR
	#region PRIVATE_NUMBER_DATA
	/// <summary>
	/// Total rat spawned in the scene at a moment.
	/// </summary>
	private int _totalRatsSpawned=0;
	
	/// <summary>
	/// Number of rats killed.
	/// </summary>
	private int _numberOfRatsKilled=0;
	
	/// <summary>
	/// Number of not killed rats in the scene.
	/// </summary>
	private int _numberOfRatsInScene=0;

	/// <summary>
	/// Number of rats escaped.
	/// </summary>
	private int _ratEscaped=0;
#endregion

	/// <summary>
	/// List of all SpawnPoints.
	/// </summary>
	private List<SpawnPoint> SpawnPointList = new List<SpawnPoint>();

	/// <summary>
	/// The game level manager reference.
	/// </summary>
	private GameLevelManager _gameLevelMgr;

	private RatWaveGenerator RatWaveGenerator;

	private WaveStatus waveStatus;
	private WaveStatus previousWaveStatus;

	private static RatWaveManager _instance;

	private int PreviousStartPointIndex;

	private bool IsGameOver =  false;

	private int StartIndex;
	private int EndIndex;
	#endregion

	#region PROPERTIES
	public static RatWaveManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// The first access looks the manager up in the scene and caches it. This returns
				// null if none exists.
				_instance = GameObject.FindObjectOfType<RatWaveManager>();
			}
			return _instance;
		}
	}
	#endregion

	#region LIFE_CYCLE_CALLBACK
	void Start()
	{
		// Initializing the necessary variale
		RatWaveGenerator = gameObject.GetComponent<RatWaveGenerator>();

		GameObjectComparer ObjComparer = new GameObjectComparer();

		foreach (Transform TempStartPoint in RatWaveGenerator.EntryPointList)
		{
			SpawnPoint TheSpawnPoint = new SpawnPoint(TempStartPoint);
			ObjComparer.startPoint = TheSpawnPoint.StartPoint;
			// Sorted relative to this entry point, so GetTargetFood hands out foods in this order.
			TheSpawnPoint.FoodList.Sort(ObjComparer);

			SpawnPointList.Add(TheSpawnPoint);
		}

		TransformComparer TransComparer = new TransformComparer();
		List<GameObject> AllFoodItem = new List<GameObject>(GameObject.FindGameObjectsWithTag("FoodItem"));
		AllFoodItem.Add(GameObject.FindGameObjectWithTag("Cheese"));

		//Get list of all ExitPoints
		List<Transform> AllExitPoints = new List<Transform>(RatWaveGenerator.ExitPointList);

		foreach (GameObject TempObj in AllFoodItem)
		{
			TransComparer.startPoint = TempObj.transform;
			// After sorting, the first exit becomes the food's NearExitPoint. ExitPointList must
			// hold at least one exit, or indexing [0] throws.
			AllExitPoints.Sort(TransComparer);

			Food TheFoodObj = TempObj.GetComponent<Food>();
			TheFoodObj.NearExitPoint = AllExitPoints[0].gameObject;
		}

		_gameLevelMgr = GameLevelManager.Instance;
	}
	#endregion

	#region COROUTINE
	IEnumerator StartWave()
	{
		// The escape count resets on every restart, before the opening delay.
		_ratEscaped = 0;
		yield return new WaitForSeconds(timeBetweenWaves);
		foreach (WavePattern TheWavePattern in RatWaveGenerator.WavePatternList)
		{
			// Is Playing a Wave Pattern
			while(waveStatus != WaveStatus.WaveRunning)
			{
				yield return new WaitForFixedUpdate ();
			}

			RatWaveGenerator.CurrentWavePatternIndex = RatWaveGenerator.WavePatternList.IndexOf(TheWavePattern);

			// Reseting the Previous Start Point
			PreviousStartPointIndex = 0;

			foreach (Wave TheWave in TheWavePattern.WaveInfo)
			{
				// Is Playing a Wave
				while(waveStatus != WaveStatus.WaveRunning)
				{
					yield return new WaitForFixedUpdate ();
				}
				
				RatWaveGenerator.CurrentWaveIndex=TheWavePattern.WaveInfo.IndexOf(TheWave);

				// Collecting Data to spawn Rats
				int RatValueSum=0;
				// Packs the six Rats flags into a bitmask where flag i adds 2^i. For example,
				// flags 0, 1 and 2 set give 1+2+4 = 7.
				for(int i = 0;i < 6; i++)
				{
					if(TheWave.Rats[i])
					{
						RatValueSum += (int)Mathf.Pow(2,i);
					}
				}

				RatType CurrentRatType = GetCurrentRatFromRatValue(RatValueSum);

				// Random.Range with ints excludes its upper bound, so +1 makes StartPointRangeTo
				// reachable.
				Vector3 startPoint = GetStartPointFromRange((int)TheWave.StartPointRangeFrom,(int)TheWave.StartPointRangeTo+1);
				GameObject target = GetTargetFood(startPoint, CurrentRatType);

				Vector3 endPoint;
				if(TheWave.NearestEndPoint)
				{
					// Get Nearest End point
					endPoint = GetNearestEndPointFromFood(target);
				}
				else
				{
					// +1 because the int upper bound of Random.Range is exclusive. Exit indices
					// are 1-based.
					endPoint = GetEndPointFromRange((int)TheWave.EndPointRangeFrom,(int)TheWave.EndPointRangeTo+1);
				}

				SpawnRat(CurrentRatType,target,startPoint,endPoint);

				float delay = GetDelayInRange(TheWave.MinDuration, TheWave.MaxDuration);

				float DeltaDelay = 0;
				// Time only accumulates while not paused, so a pause stretches the gap between
				// spawns instead of cutting it short.
				while(DeltaDelay <= delay)
				{
					if (waveStatus != WaveStatus.WavePaused)
					{
						DeltaDelay += Time.deltaTime;
					}
					yield return new WaitForFixedUpdate();
				}

				// Reseting the Previous Start Point
				if(CanSpawnAtSamePoint)
				{
					// Clearing the previous index lets the next rat reuse the same entry point.
					PreviousStartPointIndex=0;
				}
			}

			// The next pattern waits at the loop above until SpawnNextWave sets WaveRunning: at once
			// when no rats remain, else DestroyRat or ResumeWave call it once the scene is empty.
			waveStatus = WaveStatus.SinglePatternCoplected;
			if (_numberOfRatsInScene == 0)
				SpawnNextWave();
		}
		
		// Completion is reported at once when the scene is empty, else later by DestroyRat or
		// ResumeWave.
		waveStatus = WaveStatus.EntirePatternCoplected;
		if (_numberOfRatsInScene == 0)
			_gameLevelMgr.GameFinished ();
	}

	#endregion

	#region PRIVATE_METHODS
	/// <summary>
	/// Spawns the rat.
	/// </summary>
	/// <param name="ratType">Rat type.</param>
	/// <param name="target">Target.</param>
	/// <param name="startPoint">Start point.</param>
	/// <param name="endPoint">End point.</param>
	private void SpawnRat(RatType ratType,GameObject target, Vector3 startPoint, Vector3 endPoint)
	{
		// These counts rise before the prefab is chosen or instantiated.
		_numberOfRatsInScene += 1;
		_totalRatsSpawned += 1;
		
		GameObject TheRat = null;
		
		// Get the rat reference to instantiate
		switch (ratType)
		{
		case RatType.RegularRat:
			TheRat = RegularRat;
			break;
		case RatType.PackRat:
			TheRat = PackRat;
			break;
		case RatType.SpeedyRat:
			TheRat = SpeedyRat;
			break;
		case RatType.SoldierRat:
			TheRat = SoldierRat;
			break;
		case RatType.SmartyRat:
			TheRat = SmartyRat;
			break;
		case RatType.HoodRat:
			TheRat = HoodRat;
			break;
		}
		
		//Instantiate the selected rat
		GameObject TempRat = (GameObject)Object.Instantiate(TheRat, startPoint, Quaternion.identity);
		// Rats must be children of this object: RemoveAllRats, GamePaused, GameResumed,
		// DoDamageToAllRats and RemoveFireCrackerToFoodItems find them by iterating this
		// transform's children.
		TempRat.transform.parent = gameObject.transform;
		
		//Set the name of the rat
		TempRat.gameObject.name = "Rat : " + _totalRatsSpawned;
		
		Rat RatController = TempRat.GetComponent<Rat>();
		RatController.SpawnPoint = startPoint;
		RatController.Target = target;
		RatController.ExitPoint = endPoint;
		// Called after SpawnPoint, Target and ExitPoint are assigned, so Initialize sees them.
		RatController.Initialize();
		
		if (DebugLog)
			Debug.Log("PatternIndex : "+(RatWaveGenerator.CurrentWavePatternIndex+1)+"         WaveIndex : "+(RatWaveGenerator.CurrentWaveIndex+1)+"        Rat : "+ratType.ToString()+"      Rat Name : "+TempRat.name+"       Start Index :"+StartIndex+"      End Index :  "+EndIndex+"      Target  : "+target.name+"\n");
	}

	/// <summary>
	/// Gets the delay in range.
	/// </summary>
	/// <returns>The delay in range.</returns>
	/// <param name="delayRangeFrom">Minimum delay value.</param>
	/// <param name="delayRangweTo">Maximum delay value.</param>
	private float GetDelayInRange(float delayRangeFrom,float delayRangweTo)
	{
		// The float overload of Random.Range includes both bounds.
		return Random.Range(delayRangeFrom,delayRangweTo);
	}

	/// <summary>
	/// Gets the current Rat type from rat value sum.
	/// </summary>
	/// <returns>The current rat from rat value sum.</returns>
	/// <param name="RatValueSum">Rat value sum.</param>
	private RatType GetCurrentRatFromRatValue(int RatValueSum)
	{
		int RatValueMixed = 0;
		// Only contiguous runs of set flags have a case here. Any other sum, such as 5, 0 or 41,
		// leaves RatValueMixed at 0 and yields RegularRat. Otherwise one flag in the run is picked
		// with equal chance. For example, 14 gives 2, 4 or 8.
		switch(RatValueSum)
		{
		case 63:
			int[] RatValue111111 = {1,2,4,8,16,32};
			RatValueMixed = RatValue111111[Random.Range(0,RatValue111111.Length)];
			break;
		case 31:
			int[] RatValue011111 = {1,2,4,8,16};
			RatValueMixed = RatValue011111[Random.Range(0,RatValue011111.Length)];
			break;
		case 15:
			int[] RatValue001111 = {1,2,4,8};
			RatValueMixed = RatValue001111[Random.Range(0,RatValue001111.Length)];
			break;
		case 7:
			int[] RatValue000111 = {1,2,4};
			RatValueMixed = RatValue000111[Random.Range(0,RatValue000111.Length)];
			break;
		case 3:
			int[] RatValue000011 = {1,2};
			RatValueMixed = RatValue000011[Random.Range(0,RatValue000011.Length)];
			break;
		case 1:
			RatValueMixed = 1;
			break;
		case 62:
			int[] RatValue111110 = {2,4,8,16,32};
			RatValueMixed = RatValue111110[Random.Range(0,RatValue111110.Length)];
			break;
		case 30:
			int[] RatValue011110 = {2,4,8,16};
			RatValueMixed = RatValue011110[Random.Range(0,RatValue011110.Length)];
			break;
		case 14:
			int[] RatValue001110 = {2,4,8};
			RatValueMixed = RatValue001110[Random.Range(0,RatValue001110.Length)];
			break;
		case 6:
			int[] RatValue000110 = {2,4};
			RatValueMixed = RatValue000110[Random.Range(0,RatValue000110.Length)];
			break;
		case 2:
			RatValueMixed = 2;
			break;
		case 60:
			int[] RatValue111100 = {4,8,16,32};
			RatValueMixed = RatValue111100[Random.Range(0,RatValue111100.Length)];
			break;
		case 28:
			int[] RatValue011100 = {4,8,16};
			RatValueMixed = RatValue011100[Random.Range(0,RatValue011100.Length)];
			break;
		case 12:
			int[] RatValue001100 = {4,8};
			RatValueMixed = RatValue001100[Random.Range(0,RatValue001100.Length)];
			break;
		case 4:
			RatValueMixed = 4;
			break;
		case 56:
			int[] RatValue111000 = {8,16,32};
			RatValueMixed = RatValue111000[Random.Range(0,RatValue111000.Length)];
			break;
		case 24:
			int[] RatValue011000 = {8,16};
			RatValueMixed = RatValue011000[Random.Range(0,RatValue011000.Length)];
			break;
		case 8:
			RatValueMixed = 8;
			break;
		case 48:
			int[] RatValue110000 = {16,32};
			RatValueMixed = RatValue110000[Random.Range(0,RatValue110000.Length)];
			break;
		case 16:
			RatValueMixed = 16;
			break;
		case 32:
			RatValueMixed = 32;
			break;
		}
		
		RatType CurrentRatType = RatType.RegularRat;
		switch (RatValueMixed)
		{
		case 1:
			CurrentRatType = RatType.RegularRat;
			break;
		case 2:
			CurrentRatType = RatType.PackRat;
			break;
		// Bit 2 maps to SoldierRat and bit 3 to SpeedyRat, which is not the order the prefab
		// fields are declared in.
		case 4:
			CurrentRatType = RatType.SoldierRat;
			break;
		case 8:
			CurrentRatType = RatType.SpeedyRat;
			break;
		case 16:
			CurrentRatType = RatType.SmartyRat;
			break;
		case 32:
			CurrentRatType = RatType.HoodRat;
			break;
		}

		return CurrentRatType;
	}

	/// <summary>
	/// Gets the start point from range.
	/// </summary>
	/// <returns>The start point from range.</returns>
	/// <param name="RangeFrom">Range from.</param>
	/// <param name="RangeTo">Range to.</param>
	private Vector3 GetStartPointFromRange(int RangeFrom,int RangeTo)
	{
		int counter = 1;

		int TheRand=0;
		// Index 0 means no previous start point. Indices are 1-based because counter starts at 1.
		// With a single spawn point there is no other index to draw, so it is used again.
		if (PreviousStartPointIndex != 0 && SpawnPointList.Count > 1)
		{
			// When the allowed range is the single index used last time, it is widened to every
			// spawn point so the loop below can draw a different index.
			if(RangeFrom == PreviousStartPointIndex && (RangeTo-1) == PreviousStartPointIndex)
			{
				RangeFrom = 1;
				RangeTo = SpawnPointList.Count + 1;
			}
			
			bool isGenerating=true;
			while(isGenerating)
			{
				TheRand=Random.Range(RangeFrom,RangeTo);
				if(TheRand != PreviousStartPointIndex)
				{
					PreviousStartPointIndex = TheRand;
					isGenerating=false;
				}
			}
		}
		else
		{
			TheRand=Random.Range(RangeFrom,RangeTo);
			PreviousStartPointIndex = TheRand;
		}
		
		// An index past the end of EntryPointList leaves the start point at the origin.
		Vector3 TheStartPoint = new Vector3(0,0,0);
		foreach (Transform TempTransform in RatWaveGenerator.EntryPointList)
		{
			if (counter == TheRand)
			{
				TheStartPoint = TempTransform.position;
				StartIndex = counter;
				break;
			}
			counter++;
		}

		return TheStartPoint;
	}

	/// <summary>
	/// Gets the target food.
	/// </summary>
	/// <returns>The target food.</returns>
	/// <param name="startPoint">Start point.</param>
	/// <param name="ratType">Rat type.</param>
	private GameObject GetTargetFood(Vector3 startPoint, RatType ratType)
	{
		GameObject TheTarget=null;

		// Hood rats always go for the cheese
		if (ratType == RatType.HoodRat)
		{
			TheTarget = GameObject.FindGameObjectWithTag("Cheese");
			return TheTarget;
		}

		foreach (SpawnPoint TempSpawnPoint in SpawnPointList)
		{
			// The spawn point is recovered from its position within 0.1 units, because
			// GetStartPointFromRange returns only a Vector3.
			if (Vector3.Distance(TempSpawnPoint.StartPoint.transform.position, startPoint) < 0.1f)
			{
				foreach (GameObject TempObj in TempSpawnPoint.FoodList)
				{
					Food TheObject = TempObj.GetComponent<Food>();
					// Marking the food as targeted means each food item is handed to at most one
					// rat. Inactive items are skipped. When nothing is left, the cheese is used.
					if (!TheObject.isTargeted && TempObj.activeSelf)
					{
						TheObject.isTargeted = true;
						
						TheTarget = TempObj;
						return TheTarget;
					}
				}
			}
		}
		
		if (TheTarget == null)
			TheTarget = GameObject.FindGameObjectWithTag("Cheese");
		
		return TheTarget;
	}

	/// <summary>
	/// Gets the end point from range.
	/// </summary>
	/// <returns>The end point from range.</returns>
	/// <param name="RangeFrom">Range from.</param>
	/// <param name="RangeTo">Range to.</param>
	private Vector3 GetEndPointFromRange(int RangeFrom, int RangeTo)
	{
		int counter = 1;
		
		int TheRand=Random.Range(RangeFrom,RangeTo);
		
		Vector3 TheEndPoint = new Vector3(0, 0, 0);
		foreach (Transform TempTransform in RatWaveGenerator.ExitPointList)
		{
			if (counter == TheRand)
			{
				TheEndPoint = TempTransform.position;
				EndIndex = counter;
				break;
			}
			counter++;
		}
		
		return TheEndPoint;
	}

	/// <summary>
	/// Gets the nearest end point from food.
	/// </summary>
	/// <returns>The nearest end point from food.</returns>
	/// <param name="theObject">The object.</param>
	private Vector3 GetNearestEndPointFromFood(GameObject theObject)
	{
		Food TheFoodObject = theObject.GetComponent<Food> ();
		
		int counter = 1;
		Vector3 TheFoodPosition = TheFoodObject.NearExitPoint.transform.position;
		foreach (Transform TempTransform in RatWaveGenerator.ExitPointList)
		{
			// There is no break here, so the last matching exit sets EndIndex. StartIndex and
			// EndIndex are read only by the debug log.
			if (Vector3.Distance(TempTransform.position, TheFoodPosition) < 0.1f)
			{
				EndIndex = counter;
			}
			counter++;
		}
		
		return TheFoodObject.NearExitPoint.transform.position;
	}

	/// <summary>
	/// Removes all rats.
	/// </summary>
	private void RemoveAllRats()
	{
		foreach (Transform TempTransform in gameObject.transform)
		{
			Rat TheRatController = TempTransform.GetComponent<Rat>();
			TheRatController.Pause();
			
			// Destroy takes effect at the end of the frame, so the children being iterated stay in
			// place during the loop.
			Destroy(TempTransform.gameObject);
		}
	}
	#endregion

	#region PUBLIC_METHODS
	/// <summary>
	/// Initialize this wave.
	/// </summary>
	public void Initialize()
	{
		// Stopping coroutines first ensures only one StartWave runs after a restart.
		StopAllCoroutines();
		RemoveAllRats();

		IsGameOver = false;
		
		_numberOfRatsInScene = 0;
		_totalRatsSpawned = 0;
		_numberOfRatsKilled = 0;

		// Set before starting the coroutine so the first pattern does not wait for SpawnNextWave.
		waveStatus = WaveStatus.WaveRunning;
		StartCoroutine(StartWave());
	}

	/// <summary>
	/// Spawns the next wave.
	/// </summary>
	public void SpawnNextWave()
	{
		waveStatus = WaveStatus.WaveRunning;
	}

	public void StopSpawning()
	{
		StopAllCoroutines();
		RemoveAllRats();
	}

	/// <summary>
	/// Gets the next food target from spawn point.
	/// </summary>
	/// <returns>The food target.</returns>
	/// <param name="spawnPoint">Spawn point.</param>
	GameObject NextFoodTarget(SpawnPoint spawnPoint)
	{
		GameObject TheTargetFood = null;
		
		foreach (GameObject TempObj in spawnPoint.FoodList)
		{
			Food TheObject = TempObj.GetComponent<Food>();
			if (!TheObject.isTargeted)
			{
				TheObject.isTargeted = true;
				TheTargetFood = TempObj;
				break;
			}
		}
		
		if (TheTargetFood == null)
			TheTargetFood = GameObject.FindGameObjectWithTag("Cheese");
		
		return TheTargetFood;
	}

	/// <summary>
	/// Get the nearest food item from start point transform.
	/// </summary>
	/// <returns>The nearest food item.</returns>
	/// <param name="startTransform">Start transform.</param>
	public GameObject GetNearestFoodItem(Transform startTransform, bool getExitPoint)
	{
		GameObjectComparer ObjComparer = new GameObjectComparer ();
		
		SpawnPoint TheSpawnPoint = new SpawnPoint (startTransform);
		ObjComparer.startPoint = TheSpawnPoint.StartPoint;

		TheSpawnPoint.FoodList.Sort(ObjComparer);

		return NextFoodTarget(TheSpawnPoint);
	}

	/// <summary>
	/// Called when Rat grabbed cheese.
	/// </summary>
	public void RatGrabbedCheese()
	{
		StopAllCoroutines();
		RemoveAllRats();
		
		// Game failed Perspective
		_gameLevelMgr.GameFailed();
	}

	/// <summary>
	/// Update the count of rat killed.
	/// </summary>
	public void UpdateRatKillCount(DamageType damage)
	{
		_gameLevelMgr.RatKilled(damage);
	}

	/// <summary>
	/// Called when the game is paused.
	/// </summary>
	public void GamePaused()
	{
		PauseWave();
		
		foreach(Transform TempTransform in gameObject.transform)
		{
			Rat TheRatController = TempTransform.GetComponent<Rat>();
			if(TheRatController != null)
			{
				TheRatController.Pause();
			}
		}
	}

	/// <summary>
	/// Called when the game is resumed; the waves move on as in ResumeWave.
	/// </summary>
	public void GameResumed()
	{
		ResumeWave();

		foreach(Transform TempTransform in gameObject.transform)
		{
			Rat TheRatController = TempTransform.GetComponent<Rat>();
			if(TheRatController != null)
			{
				TheRatController.Resume();
			}
		}
	}

	/// <summary>
	/// Pause wave spawning.
	/// </summary>
	public void PauseWave()
	{
		// Without this guard, a second pause would overwrite previousWaveStatus with WavePaused,
		// and resuming would leave spawning stuck.
		if(waveStatus != WaveStatus.WavePaused)
		{
			previousWaveStatus = waveStatus;
			waveStatus = WaveStatus.WavePaused;
		}
	}

	/// <summary>
	/// Resume wave spawning.
	/// </summary>
	public void ResumeWave()
	{
		waveStatus = previousWaveStatus;
		
		// A kill that happens while paused is checked in DestroyRat against WavePaused, so the
		// advance or completion it should trigger is missed there. This catches it up after the
		// status is restored.
		if(waveStatus == WaveStatus.SinglePatternCoplected && _numberOfRatsInScene == 0)
		{
			SpawnNextWave ();
		}
		
		if(waveStatus == WaveStatus.EntirePatternCoplected && _numberOfRatsInScene == 0)
		{
			// Start Game completion animation
			_gameLevelMgr.GameFinished ();
		}
	}

	/// <summary>
	/// Does the damage to all rats.
	/// </summary>
	/// <param name="damageFactor">Damage factor.</param>
	/// <param name="damageType">Damage type.</param>
	/// <param name="delay">Delay.</param>
	public void DoDamageToAllRats(int damageFactor, DamageType damageType, float delay)
	{
		foreach (Transform TempTransform in gameObject.transform)
		{
			Rat TheRatController = TempTransform.GetComponent<Rat>();
			TheRatController.DoDamage(damageFactor, damageType, delay);
		}
	}

	/// <summary>
	/// Destroies the rat.
	/// </summary>
	/// <param name="rat">Rat.</param>
	public void DestroyRat(GameObject rat)
	{
		// Once the kill threshold ends the level, later calls return without touching the counts.
		if (IsGameOver)
			return;

		_numberOfRatsInScene -= 1;
		_numberOfRatsKilled += 1;
		
		Destroy(rat);
		
		// The threshold is checked against the level data's kill count, not _numberOfRatsKilled.
		if (GameData.CurrentLevelData.RatKillCount >= minimumRatKillCount)
		{
			IsGameOver = true;
			StopSpawning();
			
			_gameLevelMgr.GameFinished();		
		}
		else if(waveStatus == WaveStatus.SinglePatternCoplected && _numberOfRatsInScene == 0)
		{
			SpawnNextWave();
		}
		else if(waveStatus == WaveStatus.EntirePatternCoplected && _numberOfRatsInScene == 0)
		{
			// Start Game completion animation
			_gameLevelMgr.GameFinished ();
		}
	}

	public void RatGrabbedFood()
	{
		_gameLevelMgr.RatGrabbedFood();
	}

	public void RatGoalAchieved(GameObject rat)
	{
		// Escaped rats go through DestroyRat too, so they also lower the in-scene count and raise
		// _numberOfRatsKilled.
		_ratEscaped++;
		DestroyRat(rat);
	}

	/// <summary>
	/// Adds the fire cracker to food items.
	/// </summary>
	/// <param name="cracker">Cracker.</param>
	public void AddFireCrackerToFoodItems(GameObject cracker)
	{
		GameObjectComparer ObjComparer = new GameObjectComparer ();
		foreach (SpawnPoint TempSpawnPoint in SpawnPointList)
		{
			ObjComparer.startPoint = TempSpawnPoint.StartPoint;

			// The cracker is added to every spawn point's list and each list is re-sorted, so it
			// competes with regular food by order.
			TempSpawnPoint.FoodList.Add(cracker);
			TempSpawnPoint.FoodList.Sort(ObjComparer);
		}
		
		TransformComparer TransComparer = new TransformComparer ();
		
		//Get list of all ExitPoints
		List<Transform> AllExitPoints = new List<Transform>(RatWaveGenerator.ExitPointList);
		
		TransComparer.startPoint = cracker.transform;
		AllExitPoints.Sort(TransComparer);
		
		Food TheFoodObj = cracker.GetComponent<Food>();
		TheFoodObj.NearExitPoint = AllExitPoints[0].gameObject;
	}

	public void RemoveFireCrackerToFoodItems(GameObject cracker)
	{
		foreach (Transform TempTransform in gameObject.transform)
		{
			Rat TheRatController = TempTransform.GetComponent<Rat>();
			if(TheRatController.Target == cracker)
			{
				// Rats chasing the cracker are given a new target from their current position
				// before the cracker leaves the food lists.
				TheRatController.Target = GetNearestFoodItem(TheRatController.gameObject.transform,false);
				TheRatController.RunToFood();
			}
		}
		
		foreach (SpawnPoint TempSpawnPoint in SpawnPointList)
		{
			TempSpawnPoint.FoodList.Remove(cracker);
		}
	}
	#endregion
}
