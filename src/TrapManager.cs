using UnityEngine;
using System.Collections;						// Needed to access Coroutines.

/// <summary>
/// Game manager script for the scene managing thr rat traps minigame. 
/// </summary>
[AddComponentMenu("RogueRats/Traps Manager")]
public class TrapManager : MonoBehaviour 
{
	/// <summary>
	/// The time given for player to place the ttrap.
	/// </summary>
	public float PlacementTime = 5f;

	/// <summary>
	/// The current type the trap.
	/// </summary>
	[HideInInspector]
	public RatTrapType CurrentTrapType;

	/// <summary>
	/// GameObject of spriong trap prefab.
	/// </summary>
	public GameObject SpringTrap;

	/// <summary>
	/// GameObject of glue trap prefab.
	/// </summary>
	public GameObject GlueTrap;

	/// <summary>
	/// GameObject of land mine prefab.
	/// </summary>
	public GameObject LandMine;

	/// <summary>
	/// GameObject of fire cracker prefab.
	/// </summary>
	public GameObject FireCracker;

	/// <summary>
	/// The trap description panel.
	/// </summary>
	public TrapDescriptionPanel TrapDescriptionPanel;

	/// <summary>
	/// The loading slider which shows time remaining to place trap.
	/// </summary>
	public LoadingSlider LoadingSlider;
	
	// Boolean value indication trap is being placed or not.
	private bool isTrapPlacing;

	// Boolean value indication trap is fully activated or not.
	private bool onTrapActivationComplete;

	// Store curremt trap prefab.
	private GameObject trap;

	// Singleton Instance of this class.
	private static TrapManager _instance;

	/// <summary>
	/// Gets the singleton instance of this class.
	/// </summary>
	/// <value>The instance.</value>
	public static TrapManager Instance
	{
		get
		{
			// Looked up lazily on first access and cached; stays null if the scene holds no
			// TrapManager.
			if (_instance == null)
			{
				_instance = FindObjectOfType<TrapManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Pause all traps that are already placed.
	/// </summary>
	public void PauseAllTrap()
	{
		// Walks direct children only. Every child must carry a RatTrap, or GetComponent returns
		// null and the assignment throws.
		foreach (Transform obj in gameObject.transform) 
		{
			RatTrap ratTrap = obj.GetComponent<RatTrap>();
			ratTrap.IsGamePaused = true;
		}	
	}

	/// <summary>
	/// Resume all traps.
	/// </summary>
	public void ResumeAllTraps()
	{
		foreach (Transform obj in gameObject.transform) 
		{
			RatTrap ratTrap = obj.GetComponent<RatTrap>();
			ratTrap.IsGamePaused = false;
		}	
	}

	/// <summary>
	/// Activates the trap placement interface.
	/// </summary>
	public void Show()
	{
		// Both flags are reset on every Show, so a new placement never inherits the previous
		// trap's state.
		isTrapPlacing = false;
		onTrapActivationComplete = false;

		// There is no default case, so an unmatched type keeps whatever prefab was chosen last
		// time.
		switch(CurrentTrapType)
		{
			case RatTrapType.SpringTrap:
			trap = SpringTrap;
			break;
			
			case RatTrapType.LandMine:
			trap = LandMine;
			break;
			
			case RatTrapType.GlueTrap:
			trap = GlueTrap;
			break;

			case RatTrapType.FireCracker:
			trap = FireCracker;
			break;
		}

		TrapDescriptionPanel.Show();
		TrapDescriptionPanel.ShowStartPannel();
		// The collider is on only while placing; Hide turns it off again.
		gameObject.collider.enabled = true;
		PauseAllTrap();

		// Stop all any existing coroutine on the trap manager and start PlacementTimer()
		StopAllCoroutines();
		// Stopping first means a timer left over from an earlier Show cannot hide this placement
		// early.
		StartCoroutine(StartPlacementTimmer());

		LoadingSlider.ShowSlider(0f, 1f, PlacementTime);
	}

	/// <summary>
	/// Deactivates the trap placement interface.
	/// </summary>
	public void Hide()
	{
		TrapDescriptionPanel.Hide();
		gameObject.collider.enabled = false;
		ResumeAllTraps();
		LoadingSlider.Hide();
	}

	// Timer to time out the trap placement.
	private IEnumerator StartPlacementTimmer() 
	{
		// Once DeactivateLoadingSlider has set the flag, the timeout does nothing and completion
		// is reported by OnTrapActivationComplete instead.
		yield return new WaitForSeconds(PlacementTime);
		if(!onTrapActivationComplete)
		{
			Hide();

			// Inform the game manager time is up.
			GameLevelManager.Instance.RatTrapPlacementOnComplete();
		}
	}

	// Called when tap is detected.
	private void OnTap(TapGesture gesture)
	{
		// Check if player is already placing other trap to ignore this tap event.
		if(isTrapPlacing)
		{
			return;
		}

		// Mask of every layer except 11: 1 << 11 is 2048, and inverting it leaves every other bit
		// set.
		int layer = 1 << 11;
		layer = ~layer;

		RaycastHit hitInfo;
		Ray ray = Camera.main.ScreenPointToRay (gesture.Position); 			// Cast a ray from where player tapped
		
		// A tap that hits nothing within 250 units is ignored, and the player can tap again.
		if(Physics.Raycast(ray, out hitInfo, 250f, layer))
		{		
			// Check if ray hit the table.
			if(hitInfo.transform.tag == "Table")
			{
				// Set before spawning so further taps are ignored until RedoTrapPlacement clears
				// it.
				isTrapPlacing = true;
										
				Quaternion trapQuaternion = Quaternion.Euler(0, 90, 0);
				GameObject tmpTrap = (GameObject)Instantiate
					(trap,new Vector3(hitInfo.point.x,hitInfo.point.y+0.1f,hitInfo.point.z), trapQuaternion);
				// Parenting under this object is what lets PauseAllTrap and ResumeAllTraps reach
				// the new trap.
				tmpTrap.transform.parent = gameObject.transform;
			}

			// If ray missed the table, player has to place the trap again.
			else
			{
				RedoTrapPlacement();
			}
		}
	}

	/// <summary>
	/// Redoes the trap placement after displaying error message.
	/// </summary>
	public void RedoTrapPlacement()
	{
		isTrapPlacing = false;
		TrapDescriptionPanel.ShowErrorPannel();
	}

	/// <summary>
	/// Called when trap is fully activated.
	/// </summary>
	public void OnTrapActivationComplete()
	{
		// Hide also resumes every trap, including the one just placed.
		Hide();

		// Inform game manager trap placement is complete
		GameLevelManager.Instance.RatTrapPlacementOnComplete(CurrentTrapType);
	}

	/// <summary>
	/// Deactivates the loading slider.
	/// </summary>
	public void DeactivateLoadingSlider()
	{
		onTrapActivationComplete = true;
	}

	/// <summary>
	/// Removes an individual trap.
	/// </summary>
	/// <param name="ratTrap">RatTrap.</param>
	public void RemoveTrap(GameObject ratTrap)
	{
		Destroy(ratTrap.gameObject);
	}

	/// <summary>
	/// Hides the trap description panel.
	/// </summary>
	public void HideTrapDescriptionPanel()
	{
		TrapDescriptionPanel.Hide();
	}
}
