/*
 * Keeps the in-level heads-up display in step with GameData. Show stores the level's total food
 * and kill target, then UpdateHUD redraws the food progress bar, the kill counter and each trap
 * button's count and enabled state. Each weapon button handler refreshes the counts, hides the
 * weapon scroll and pause button, then hands the chosen trap to GameLevelManager. The other public
 * methods switch the background, HUD root, pause button and weapon scroll on or off. The class is
 * reached through a lazily found singleton, and Awake caches the manager singletons and label
 * tweens that later calls depend on.
 */
using UnityEngine;
using System.Collections;

// HUD fields are updated as game activity occurs.
// HUD fields will be enabled and disabled based on game state changes.
public class HUD : MonoBehaviour
{
	#region variables
	public UIProgressBar foodRemainingProgress;
	public UILabel ratsKilledCountLabel;
	public UILabel targetRatsLabel;
	public GameObject SpawnNextWaveButtonObject;
	public GameObject BackGroundImage;
	public GameObject HUDComponent;
	public GameObject PauseButton;
	public GameObject WeaponScroll;

	public float SlideInWTray = 0.25f;
	public float SlideOutWTray = 0.15f;

	public UIButton RMPButton;
	public UILabel RMPLabel;
	public UIButton MP3Button;
	public UILabel MP3Label;

	public UIButton MineButton;
	public UILabel MineLabel;
	public UIButton SpringTrapButton;
	public UILabel SpringTrapLabel;
	public UIButton GlueTrapButton;
	public UILabel GlueTrapLabel;
	public UIButton CrackersButton;
	public UILabel CrackersLabel;

	/// <summary>
	/// Divisor for the food progress bar, which stays 0 until Show sets it.
	/// </summary>
	private int _totalFoodCount = 0;

	/// <summary>
	/// UpdateHUD compares GameData's kill count against this field, so the label changes and pulses
	/// only when the count moves.
	/// </summary>
	private int ratsKilled; // used to compare ratsKilled
	private int targetKills;

	private GameLevelManager _gameLevelManager;
	private TrapManager _ratTrapController;
	private TweenScale killCountTween;
	private TweenColor killCountColorTween;
	private bool IsShowingWeaponScroll = false;
	private static HUD _instance;

	private RatTrapItems RatTrapItems;
	#endregion

	#region properties
	public static HUD Instance {
		get {
			// Searches the scene once and caches the result. If no HUD exists, FindObjectOfType
			// returns null and the search repeats on every access.
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(HUD)) as HUD;
			}
			return _instance;
		}
	}
	#endregion

	#region Unity Callbacks
	void Awake ()
	{
		// Awake reads the manager singletons, so they must be findable when the HUD wakes. The
		// kill label must carry a TweenScale, while its TweenColor is optional and null-checked in
		// UpdateHUD.
		_gameLevelManager = GameLevelManager.Instance;
		_ratTrapController = TrapManager.Instance;
		killCountTween = ratsKilledCountLabel.gameObject.GetComponent<TweenScale> ();
		killCountColorTween = ratsKilledCountLabel.gameObject.GetComponent<TweenColor> ();
	}
	#endregion

	#region public methods
	// called once the level starts
	public void Show (int totalFoodCount)
	{

		// Loads this screen's atlas assets first when an AtlasLoader sits on the same object;
		// without one, the step is skipped.
		AtlasLoader atlasLoader = GetComponent (typeof(AtlasLoader)) as AtlasLoader;

		if (atlasLoader != null) {
			atlasLoader.LoadAssetsForScreen ();
		}

		// UpdateHUD divides remaining food by this value, so 30 of 40 left gives a bar value of
		// 0.75. While it is still 0, the float division yields infinity or NaN rather than
		// throwing.
		_totalFoodCount = totalFoodCount;

		// initialized target , possible rats killed count and progress bar values.
		ratsKilled = 0;
		// Read from the current level info, so the manager must already hold it; a minimum of 25
		// shows "/ 25".
		targetKills = _gameLevelManager.levelInfo.minRatsKillCount;
		targetRatsLabel.text = "/ " + targetKills.ToString ();

		UpdateHUD ();
	}

	public void ShowBg ()
	{
		BackGroundImage.SetActive (true);
	}

	public void HideBg ()
	{
		BackGroundImage.SetActive (false);
	}

	/// <summary>
	/// Updates the actual data with the Graphical HUD status
	/// </summary>
	public void UpdateHUD ()
	{

		// compute the progress value based on the remaining food and the total food count
		foodRemainingProgress.value = (float)GameData.CurrentLevelData.FoodRemCount / _totalFoodCount;

		// The label is refreshed and pulsed only when the kill count differs from ratsKilled and
		// is above zero.
		if (ratsKilled != GameData.CurrentLevelData.RatKillCount) {
			// Storing the new count first means later calls with the same count skip the label
			// update and tween replay. Going from 3 to 4 kills updates and pulses the label once.
			ratsKilled = GameData.CurrentLevelData.RatKillCount;
			if (GameData.CurrentLevelData.RatKillCount != 0) {
				ratsKilledCountLabel.text = GameData.CurrentLevelData.RatKillCount.ToString ();
				// Rewinding before Play restarts the pulse even if the previous one has not
				// finished.
				killCountTween.ResetToBeginning ();
				killCountTween.Play ();

				if (killCountColorTween != null) {
					killCountColorTween.ResetToBeginning ();
					killCountColorTween.Play ();
				}
			}
		}

		// update the rat trap stats in the HUD
		if (GameData.CommonData.Crackers > 0) {
			// Every trap button follows this pattern. With positive stock it is enabled, set to
			// Normal and shows the count. Otherwise it is disabled, set to Disabled and shows "0",
			// so a negative stock also reads as 0.
			CrackersButton.enabled = true;
			CrackersButton.SetState (UIButtonColor.State.Normal, true);
			CrackersLabel.text = GameData.CommonData.Crackers.ToString ();
		} else {
			CrackersButton.enabled = false;
			CrackersButton.SetState (UIButtonColor.State.Disabled, true);
			CrackersLabel.text = "0";

		}

		if (GameData.CommonData.RMPs > 0) {
			RMPButton.enabled = true;
			RMPButton.SetState (UIButtonColor.State.Normal, true);
			RMPLabel.text = GameData.CommonData.RMPs.ToString ();

		} else {
			RMPButton.enabled = false;
			RMPButton.SetState (UIButtonColor.State.Disabled, true);
			RMPLabel.text = "0";
		}

		if (GameData.CommonData.MP3s > 0) {
			MP3Button.enabled = true;
			MP3Button.SetState (UIButtonColor.State.Normal, true);
			MP3Label.text = GameData.CommonData.MP3s.ToString ();

		} else {
			MP3Button.enabled = false;
			MP3Button.SetState (UIButtonColor.State.Disabled, true);
			MP3Label.text = "0";
		}

		if (GameData.CommonData.SpringTraps > 0) {
			SpringTrapButton.enabled = true;
			SpringTrapButton.SetState (UIButtonColor.State.Normal, true);
			SpringTrapLabel.text = GameData.CommonData.SpringTraps.ToString ();
		} else {
			SpringTrapButton.enabled = false;
			SpringTrapButton.SetState (UIButtonColor.State.Disabled, true);
			SpringTrapLabel.text = "0";
		}

		if (GameData.CommonData.GlueTraps > 0) {
			GlueTrapButton.enabled = true;
			GlueTrapButton.SetState (UIButtonColor.State.Normal, true);
			GlueTrapLabel.text = GameData.CommonData.GlueTraps.ToString ();
		} else {
			GlueTrapButton.enabled = false;
			GlueTrapButton.SetState (UIButtonColor.State.Disabled, true);
			GlueTrapLabel.text = "0";
		}

		if (GameData.CommonData.Mines > 0) {
			MineButton.enabled = true;
			MineButton.SetState (UIButtonColor.State.Normal, true);
			MineLabel.text = GameData.CommonData.Mines.ToString ();
		} else {

			MineButton.enabled = false;
			MineButton.SetState (UIButtonColor.State.Disabled, true);
			MineLabel.text = "0";
		}
	}

	// called from Pause button
	public void OnPauseButtonClick ()
	{
		// Pausing is left entirely to GameLevelManager.
		_gameLevelManager.PauseSelected ();
	}

	public void OnSpringTrapButtonClick ()
	{
		// Every weapon handler uses this order: refresh counts, hide the weapon scroll and pause
		// button, then tell GameLevelManager which trap was picked. Both controls are therefore
		// out of view before the manager starts placing the trap.
		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		_gameLevelManager.RatTrappedButtonClicked (RatTrapType.SpringTrap);
	}

	public void OnLandMineButtonClick ()
	{
		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		_gameLevelManager.RatTrappedButtonClicked (RatTrapType.LandMine);
	}

	public void OnRMPButtonClick ()
	{
		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		// RMP and MP3 go through their own manager calls instead of RatTrappedButtonClicked with a
		// trap type.
		_gameLevelManager.RMPSelected (); 
	}

	public void OnMP3ButtonClick ()
	{

		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		_gameLevelManager.MP3Selected (); 

	}



	public void OnGlueTrapButtonClick ()
	{
		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		_gameLevelManager.RatTrappedButtonClicked (RatTrapType.GlueTrap);
	}

	public void OnFireCrackerButtonClick ()
	{
		AnimateWeaponRoll ();
		DisableWeaponsRoll ();
		DisablePauseButton ();
		_gameLevelManager.RatTrappedButtonClicked (RatTrapType.FireCracker);
	}

	public void OnSpawnNextWaveButtonClick ()
	{
	}

	public void ShowSpawnNextWaveButton ()
	{
	}

	public void HideSpawnNextWaveButton ()
	{
	}

	/// <summary>
	/// When run as a coroutine, hides the weapon scroll after delayValue seconds. Unlike
	/// DisableWeaponsRoll, it leaves IsShowingWeaponScroll unchanged.
	/// </summary>
	IEnumerator DeactivateWeaponsRoll (float delayValue)
	{
		yield return new WaitForSeconds (delayValue);
		WeaponScroll.SetActive (false);
	}

	// called when start of trap throwing
	public void DisableWeaponsRoll ()
	{
		IsShowingWeaponScroll = false;
		WeaponScroll.SetActive (false);
	}

	public void DisablePauseButton ()
	{
		PauseButton.SetActive (false);
	}

	public void EnableWeaponsRoll ()
	{

		// Only reactivates the scroll; IsShowingWeaponScroll is not set back here.
		WeaponScroll.SetActive (true);
	}

	public void EnablePauseButton ()
	{
		PauseButton.SetActive (true);
	}

	public void ShowHUD ()
	{
		HUDComponent.SetActive (true);
	}

	public void HideHUD ()
	{
		HUDComponent.SetActive (false);
	}

	public void AnimateWeaponRoll ()
	{

		// Plays no animation itself; it only calls UpdateHUD, so each caller leaves the trap
		// counts current.
		UpdateHUD ();
	}

	// called when 'STORE' button is clicked
	public void OnStoreButtonClicked ()
	{
		// The HUD root is hidden before the manager handles the store, and only ShowHUD
		// reactivates it.
		AnimateWeaponRoll ();
		HideHUD ();
		_gameLevelManager.OnStoreButtonClicked ();
	}
	#endregion
}
