/*
 * Menu checks open the HousePanning scene and click through home, level list, help pages, sound
 * toggles and store, or write GameData directly. They then assert on active screens, button
 * states, static record lists and values saved across a Restart.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void PlayShowsTheLevelListAndBackReturnsHome()
	{
		StartMenu();
		MainMenuManager menu = MainMenuManager.Instance;
		Click(menu.PlayBtn);
		Assert.False(menu.HomeScreenGO.activeSelf);
		Assert.True(menu.LevelProgressionScreen.LevelProgressionParentObject.activeSelf);
		// While the level list shows, the Play button's collider is off; Back turns it on again.
		Assert.False(menu.PlayBtn.collider.enabled);

		Click(menu.LevelProgressionScreen.BackBtn.transform);
		Assert.True(menu.HomeScreenGO.activeSelf);
		Assert.False(menu.LevelProgressionScreen.LevelProgressionParentObject.activeSelf);
		Assert.True(menu.PlayBtn.collider.enabled);
	}

	[Fact]
	public void IntroMoviePlaysAndHomeButtonsComeBackAfterIt()
	{
		StartMenu();
		// Handheld.Movies is static and not cleared here, so the count taken first indexes the
		// movie this click adds; Advertisement.Shown is read the same way below.
		int movies = Handheld.Movies.Count;
		Click(MainMenuManager.Instance.PlayIntoBtn);
		Assert.EndsWith(".mp4", Handheld.Movies[movies]);
		// The help button's collider is off right after the movie starts and on again 0.2 s later.
		Assert.False(MainMenuManager.Instance.HelpBtn.collider.enabled);
		Run(0.2f);
		Assert.True(MainMenuManager.Instance.HelpBtn.collider.enabled);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		StartMenu();
		Click("Quit");
		// Application.Quit in the stub saves PlayerPrefs and sets Engine.Quitting.
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void ChoosingALevelGoesThroughAnAdAndLoadsIt()
	{
		StartMenu();
		Click(MainMenuManager.Instance.PlayBtn);
		Click("Level2");
		// With no result saved for level index 0, Level2 stays locked and the menu stays loaded; a
		// one-star result opens it.
		Assert.Equal((int)Scene.HousePanning, Application.loadedLevel);
		Assert.True(GameObject.Find("Level2").GetComponent<LevelSelector>().LokedSprite.gameObject.activeSelf);

		GameData.SaveLevelResult(0, 100, Rating.OneStar);
		int ads = Advertisement.Shown.Count;
		StartLevel(2);
		Assert.Equal("pictureZone", Advertisement.Shown[ads]);
		Assert.Equal((int)Scene.Level2, Application.loadedLevel);
		Assert.Equal(2, GameData.CommonData.CurrentLevel);
	}

	[Fact]
	public void HelpPagesTurnWithButtonsAndSwipes()
	{
		StartMenu();
		HelpScreen help = Find<HelpScreen>();
		Click(help.NextButton);
		Assert.True(help.Pages[1].activeSelf);
		Assert.False(help.Pages[0].activeSelf);
		// A left swipe turns to the next page; on the third page Next is off and clicking it keeps
		// that page.
		FingerGestures.Swipe(new Vector2(0f, 0f), FingerGestures.SwipeDirection.Left, 800f);
		Assert.True(help.Pages[2].activeSelf);
		Assert.False(help.NextButton.enabled);
		Player.Click(help.NextButton);
		Assert.True(help.Pages[2].activeSelf);

		// A right swipe and Previous go back to the first page, where Previous is disabled and the
		// first page button is on.
		FingerGestures.Swipe(new Vector2(0f, 0f), FingerGestures.SwipeDirection.Right, 800f);
		Click(help.PreviousButton);
		Assert.True(help.Pages[0].activeSelf);
		Assert.Equal(UIButtonColor.State.Disabled, help.PreviousButton.state);
		Assert.True(help.PageButtons[0].value);
	}

	[Fact]
	public void SoundTogglesSetTheVolumesAndShowThemAgainAfterALoad()
	{
		StartMenu();
		MainMenuManager menu = MainMenuManager.Instance;
		Assert.True(menu.SfxButton.value);
		Click(menu.SfxButton);
		Click(menu.MusicButton);
		// Turning SFX off zeroes its volume and bus, and music off mutes the playlist; reloading
		// the menu must show both toggles off.
		Assert.Equal(0f, GameSettings.Instance.SfxVolume);
		Assert.Equal(0f, MasterAudio.BusVolumes["SFX"]);
		Assert.True(MasterAudio.PlaylistMuted);

		StartMenu();
		Assert.False(MainMenuManager.Instance.SfxButton.value);
		Assert.False(MainMenuManager.Instance.MusicButton.value);
		Click(MainMenuManager.Instance.MusicButton);
		Assert.False(MasterAudio.PlaylistMuted);
	}

	[Fact]
	public void TheLevelListShowsTheSavedStars()
	{
		GameData.SaveLevelResult(0, 100, Rating.TwoStar);
		StartMenu();
		Click(MainMenuManager.Instance.PlayBtn);
		UISprite[] first = GameObject.Find("Level1").GetComponent<LevelSelector>().Star;
		// A two-star result lights Level1's second star but not its third.
		Assert.Equal("Level_Progression_StarAchived", first[1].spriteName);
		Assert.NotEqual("Level_Progression_StarAchived", first[2].spriteName);
		Assert.NotEqual("Level_Progression_StarAchived", GameObject.Find("Level2").GetComponent<LevelSelector>().Star[0].spriteName);
	}

	[Fact]
	public void ALevelKeepsItsBestResultAndTheFirstLevelIsOpen()
	{
		GameData.SaveLevelResult(3, 150, Rating.ThreeStar);
		// A worse second result leaves score 150 and three stars. GetPreviousLevelStar(n) reads
		// index n - 1 and gives more than zero stars for index 0.
		GameData.SaveLevelResult(3, 50, Rating.OneStar);
		Assert.Equal(150, GameData.GetLevelScore(3));
		Assert.Equal(Rating.ThreeStar, GameData.GetPreviousLevelStar(4));
		Assert.True(GameData.GetPreviousLevelStar(0) > Rating.ZeroStar);
		Assert.Equal(Rating.ZeroStar, GameData.GetPreviousLevelStar(1));
	}

	[Fact]
	public void ProgressAndSettingsAreThereAfterARestart()
	{
		StartLevel();
		Click("StoreButton");
		Click(Find<Store>().StoreItems[0].BuyButton);
		Click(Message.Button1GameObject.transform);
		Click("BackToGame");
		Find<DevTools>().FakeVictory();
		Run(0.1f);
		int coins = GameData.CommonData.CurrencyBalance;
		int springTraps = GameData.CommonData.SpringTraps;
		StartMenu();
		Click(MainMenuManager.Instance.SfxButton);

		// Buying store item 0 adds one spring trap to the default stock, and a win with no food
		// taken gives three stars and 200. All of it, with the SFX toggle, must come back from the
		// prefs file.
		Restart();
		Assert.Equal(coins, GameData.CommonData.CurrencyBalance);
		Assert.Equal(CommonData.DefaultItemStock + 1, springTraps);
		Assert.Equal(springTraps, GameData.CommonData.SpringTraps);
		Assert.Equal(Rating.ThreeStar, GameData.GetLevelStar(0));
		Assert.Equal(200, GameData.GetLevelScore(0));
		Assert.False(MainMenuManager.Instance.SfxButton.value);
	}
}
