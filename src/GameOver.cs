using UnityEngine;

/// <summary>
/// Script to handle game over screen functions.
/// </summary>
public class GameOver : MonoBehaviour
{
	/// <summary>
	/// GameObject of game over screen.
	/// </summary>
	public GameObject gameOverScreen;
	
	/// <summary>
	/// Sprite of first star in game over screen.
	/// </summary>
	public UISprite OneStar;

	/// <summary>
	/// Sprite of second star in game over screen.
	/// </summary>
	public UISprite TwoStar;

	/// <summary>
	/// Sprite of third star in game over screen.
	/// </summary>
	public UISprite ThreeStar;

	/// <summary>
	/// The play next level button.
	/// </summary>
	public UIButton playNextLevelButton;

	/// <summary>
	/// The quit button.
	/// </summary>
	public UIButton quitButton;

	/// <summary>
	/// The retry button.
	/// </summary>
	public UIButton retryButton;
	
	/// <summary>
	/// The Label to show level completed or game over.
	/// </summary>
	public UILabel levelCompleteLabel;

	/// <summary>
	/// The label to show bonus.
	/// </summary>
	public UILabel bonusLabel;

	/// <summary>
	/// The food remaining count label.
	/// </summary>
	public UILabel foodRemainingLabel;

	/// <summary>
	/// The kill count label.
	/// </summary>
	public UILabel killCountLabel;

	/// <summary>
	/// The game win clip.
	/// </summary>
	public AudioClip GameWinClip;

	/// <summary>
	/// The game fail clip.
	/// </summary>
	public AudioClip GameFailClip;

	/// <summary>
	/// The message box script.
	/// </summary>
	public MessageBox MessageBox;

	/// <summary>
	/// The background game object.
	/// </summary>
	public GameObject Bg;
	
	/// <summary>
	/// The last level in game.
	/// </summary>
	private int LastLevelInGame = 30;
	
	/// <summary>
	/// The game level manager.
	/// </summary>
	private GameLevelManager _gameLevelManager;

	/// <summary>
	/// The atlas loader.
	/// </summary>
	private AtlasLoader _atlasLoader;

	/// <summary>
	/// The hud script.
	/// </summary>
	private HUD _hud;

	const string kYouLose = "You Lose!!";						// Constant string for game over text
	const string kLevelComplete = "Level Completed";			// Constant string for win screen text
	const string StarFillSprite = "star_achieved_big";			// Constant string for star sprite used to represent score
	const string StarBlankSprite = "star_blank_big";			// Constant string for blank star sprite used to represent score

	// Singelton instance of this class.
	private static GameOver _instance;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GameOver Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameOver>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Get all references.
		_gameLevelManager = GameLevelManager.Instance;
		// These references are taken once, so the HUD and GameLevelManager singletons must already
		// resolve by Awake.
		_atlasLoader = GetComponent<AtlasLoader>();
		_hud = HUD.Instance;
	}
	
	/// <summary>
	/// Show game over screen.
	/// </summary>
	public void Show()
	{
		gameOverScreen.SetActive(true);

		// Load required assets.
		_atlasLoader.LoadAssetsForScreen();

		_hud.ShowBg();

		// Show number of kills, food remaining and bonous earned.
		killCountLabel.text = GameData.CurrentLevelData.RatKillCount.ToString();
		foodRemainingLabel.text = GameData.CurrentLevelData.FoodRemCount.ToString();
		bonusLabel.text = GameData.CurrentLevelData.LevelBonus.ToString();

		// Check if game is won or lost based on level rating.
		if (GameData.CurrentLevelData.LevelRating == Rating.ZeroStar)
		{
			levelCompleteLabel.text = kYouLose;
	
			// A missing clip only skips the sound. Master Audio looks up the sound by the clip's
			// name.
			if (GameFailClip != null)
			{
				MasterAudio.PlaySound (GameFailClip.name);
			}

			// Disable next level button.
			playNextLevelButton.isEnabled = false;
			// Both isEnabled and SetState are set so the button's look and its input agree
			// straight away.
			playNextLevelButton.SetState(UIButtonColor.State.Disabled, true);

			// Make all stars blank.
			OneStar.spriteName = StarBlankSprite;
			TwoStar.spriteName = StarBlankSprite;
			ThreeStar.spriteName = StarBlankSprite;
		}
		else
		{
			levelCompleteLabel.text = kLevelComplete;
			
			if (GameWinClip != null)
			{
				MasterAudio.PlaySound (GameWinClip.name);
			}

			// Only the first star is activated here. The quit, retry and next buttons stay
			// disabled until FirstStarAnimationOver, SecondStarAnimationOver or
			// ThirdStarAnimationOver turns them back on.
			OneStar.gameObject.SetActive(true);

			// Disable quit, retry and next level button till stars are completely animated.
			quitButton.isEnabled = false;
			quitButton.SetState(UIButtonColor.State.Disabled, true);

			retryButton.isEnabled = false;
			retryButton.SetState(UIButtonColor.State.Disabled, true);

			playNextLevelButton.isEnabled = false;
			playNextLevelButton.SetState(UIButtonColor.State.Disabled, true);
		}
	}
	
	/// <summary>
	/// Play the second star animation.
	/// </summary>
	public void FirstStarAnimationOver()
	{
		// Just one star. Show quit and restart buttons.
		if(GameData.CurrentLevelData.LevelRating == Rating.OneStar)
		{
			// A one-star rating ends the star chain here.
			quitButton.isEnabled = true;
			quitButton.SetState(UIButtonColor.State.Normal, true);
			
			retryButton.isEnabled = true;
			retryButton.SetState(UIButtonColor.State.Normal, true);

			// Next level is never offered on the last level (30).
			if(GameData.CommonData.CurrentLevel != LastLevelInGame)
			{
				playNextLevelButton.isEnabled = true;
				playNextLevelButton.SetState(UIButtonColor.State.Normal, true);
			}
		}
		else
		{
			// A higher rating continues the chain with the second star.
			TwoStar.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Triggered on completion of second star animation.
	/// </summary>
	public void SecondStarAnimationOver()
	{
		// Two stars. Show quit and retry buttons.
		if(GameData.CurrentLevelData.LevelRating == Rating.TwoStar)
		{
			quitButton.isEnabled = true;
			quitButton.SetState(UIButtonColor.State.Normal, true);
			
			retryButton.isEnabled = true;
			retryButton.SetState(UIButtonColor.State.Normal, true);

			if(GameData.CommonData.CurrentLevel != LastLevelInGame)
			{
				playNextLevelButton.isEnabled = true;
				playNextLevelButton.SetState(UIButtonColor.State.Normal, true);
			}
		}
		else
		{
			// Only a three-star rating reaches this point.
			ThreeStar.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Triggered on completion of third star animation.
	/// </summary>
	public void ThirdStarAnimationOver()
	{
		// If all stars are achived, show quit and restart buttons.
		quitButton.isEnabled = true;
		// Every rating that reaches the third star re-enables the buttons without a further check.
		quitButton.SetState(UIButtonColor.State.Normal, true);
		
		retryButton.isEnabled = true;
		retryButton.SetState(UIButtonColor.State.Normal, true);

		if(GameData.CommonData.CurrentLevel != LastLevelInGame)
		{
			playNextLevelButton.isEnabled = true;
			playNextLevelButton.SetState(UIButtonColor.State.Normal, true);
		}
	}

	/// <summary>
	/// Hide game over screen.
	/// </summary>
	public void Hide()
	{
		gameOverScreen.SetActive(false);

		_atlasLoader.UnloadAssetsForScreen();
		_hud.HideBg();
	}

	/// <summary>
	/// Method to restart current level.
	/// </summary>
	public void OnRetryButtonClick()
	{
		// Reloads the current scene, so all level state starts over.
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Play next level.
	/// </summary>
	public void OnPlayNextLevelButtonClick()
	{
		_gameLevelManager.PlayNextLevel();
	}

	/// <summary>
	/// Quit button functionality.
	/// </summary>
	public void OnQuitButtonClick()
	{
		// Buttons are disabled and the screen hidden while the confirmation dialog is open.
		quitButton.isEnabled = false;
		quitButton.SetState(UIButtonColor.State.Disabled, true);
		
		retryButton.isEnabled = false;
		retryButton.SetState(UIButtonColor.State.Disabled, true);
		
		playNextLevelButton.isEnabled = false;
		playNextLevelButton.SetState(UIButtonColor.State.Disabled, true);

		gameOverScreen.SetActive(false);

		// The handler removes itself on dismissal, so repeated quits never stack subscriptions.
		MessageBox.DialogDismissed += MessageDialogController_DialogDismissed;
		MessageBox.Show("Quit","Do you want to quit ?",MessageDialogType.YesNo,
		                 "Quit",false);
	}
	
	/// <summary>
	/// Function to handle dialog response.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Message Box event arguments.</param>
	private void MessageDialogController_DialogDismissed(object sender, DialogDismissedEventArgs e)
	{
		MessageBox.DialogDismissed -= MessageDialogController_DialogDismissed;
		
		switch (e.DialogResult)
		{
		case DialogResult.Yes:
			// Matches the context string passed as the fourth argument to MessageBox.Show.
			if (e.Context == "Quit") 
			{
				_gameLevelManager.QuitSelected();
			} 
			break;

		case DialogResult.No:
			// A "No" answer restores the screen and the buttons as they were before Quit was
			// pressed.
			gameOverScreen.SetActive(true);
			
			quitButton.isEnabled = true;
			quitButton.SetState(UIButtonColor.State.Normal, true);
			
			retryButton.isEnabled = true;
			retryButton.SetState(UIButtonColor.State.Normal, true);
			
			if(GameData.CommonData.CurrentLevel != LastLevelInGame)
			{
				playNextLevelButton.isEnabled = true;
				playNextLevelButton.SetState(UIButtonColor.State.Normal, true);
			}

			// On a loss, this turns the next-level button back off, since the last-level check
			// above would otherwise enable it.
			if(GameData.CurrentLevelData.LevelRating == Rating.ZeroStar)
			{
				playNextLevelButton.isEnabled = false;
				playNextLevelButton.SetState(UIButtonColor.State.Disabled, true);
			}
			break;
			
		case DialogResult.Cancel:
			break;
		}
	}
}
