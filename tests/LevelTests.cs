/*
 * End-to-end level checks drive play through Player taps, swipes and clicks, the pause menu or
 * DevTools, advance game time with Run, and assert on the HUD, the game-over screen, saved
 * GameData and MasterAudio.Played. GameTest gives every test a fresh engine, a new prefs file and
 * random seed 7, and the assembly turns off parallel runs because this state is shared.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void TappingRatsWinsTheLevel()
	{
		StartLevel();
		HUD hud = HUD.Instance;
		Assert.True(hud.HUDComponent.activeSelf);
		Assert.Equal("/ 6", hud.targetRatsLabel.text);
		// PlayToTheEnd taps every rat each 0.25 s for at most 800 rounds, 200 s of game time, then
		// falls through to the asserts even if the level did not end.
		PlayToTheEnd();
		Assert.Equal(6, GameData.CurrentLevelData.RatKillCount);
		Assert.Equal("6", hud.ratsKilledCountLabel.text);
		Assert.False(hud.HUDComponent.activeSelf);
		Assert.Equal("Level Completed", GameOver.Instance.levelCompleteLabel.text);
		Assert.Empty(Rats());
	}

	[Fact]
	public void ARatTakingTheCheeseLosesTheLevel()
	{
		StartLevel();
		int coins = GameData.CommonData.CurrencyBalance;
		// No taps here: up to 120 one-second steps let the rats reach the cheese, and the loop
		// stops as soon as the game-over screen shows.
		for (int i = 0; i < 120 && !GameOver.Instance.gameOverScreen.activeSelf; i++)
			Run(1f);
		Assert.False(GameObject.FindGameObjectWithTag(Tags.Cheese) != null);
		Assert.True(HUD.Instance.foodRemainingProgress.value < 1f);
		Assert.Equal(Rating.ZeroStar, GameData.CurrentLevelData.LevelRating);
		Assert.Equal("You Lose!!", GameOver.Instance.levelCompleteLabel.text);
		// A loss must pay no coins.
		Assert.Equal(coins, GameData.CommonData.CurrencyBalance);
	}

	[Fact]
	public void TappingARatTwiceKillsIt()
	{
		StartLevel();
		Rat rat = FirstRat();
		// A first tap only makes the rat react and shows -50 on its Health label; after 0.5 s it
		// runs for the food again, and the second tap kills it.
		Player.Tap(rat.transform.position);
		Run(0.05f);
		Assert.Equal(RatState.ReactOnTap, rat.CurrentRatState);
		Assert.Equal("-50", Find<Health>().Label.text);
		Assert.Contains("RatSqueak", MasterAudio.Played);
		Run(0.5f);
		Assert.Equal(RatState.RunToFood, rat.CurrentRatState);

		Player.Tap(rat.transform.position);
		Run(0.05f);
		Assert.Equal(RatState.Death, rat.CurrentRatState);
		Assert.Equal(1, GameData.CurrentLevelData.RatKillCount);
		Assert.Equal("1", HUD.Instance.ratsKilledCountLabel.text);
		Run(1f);
		Assert.True(rat == null);
	}

	[Fact]
	public void ASwipeKillsARatAndThrowsIt()
	{
		StartLevel();
		Rat rat = FirstRat();
		Player.Swipe(rat.transform.position, FingerGestures.SwipeDirection.Up);
		// Checked with no Run in between, so Swipe must kill the rat and make its rigidbody
		// non-kinematic at once.
		Assert.Equal(RatState.Death, rat.CurrentRatState);
		Assert.False(rat.rigidbody.isKinematic);
		float z = rat.transform.position.z;
		Run(0.3f);
		// The camera stub maps screen y to world z, so an upward swipe should carry the rat to a
		// larger z.
		Assert.True(rat.transform.position.z > z);
		Assert.Equal(1, GameData.CurrentLevelData.RatKillCount);
	}

	[Theory]
	[InlineData(0, Rating.ThreeStar, 200)]
	[InlineData(4, Rating.TwoStar, 100)]
	[InlineData(5, Rating.OneStar, 75)]
	public void AWinIsRatedByTheFoodLeft(int foodTaken, Rating rating, int bonus)
	{
		StartLevel();
		int coins = GameData.CommonData.CurrencyBalance;
		// Rows: no food taken gives three stars and 200 coins, four give two stars and 100, five
		// give one star and 75.
		for (int i = 0; i < foodTaken; i++)
			GameLevelManager.Instance.RatGrabbedFood();
		// FakeVictory runs twice, yet the balance must grow by one bonus only.
		Find<DevTools>().FakeVictory();
		Find<DevTools>().FakeVictory();
		Assert.Equal(rating, GameData.CurrentLevelData.LevelRating);
		Assert.Equal(bonus.ToString(), GameOver.Instance.bonusLabel.text);
		Assert.Equal(coins + bonus, GameData.CommonData.CurrencyBalance);
		Assert.Equal(rating, GameData.GetLevelStar(0));
		Assert.Equal("Level Bonus", GameLevelManager.Instance.NotificationsManager.HeadingLabel.text);
	}

	[Fact]
	public void TheGameOverScreenShowsAWin()
	{
		StartLevel();
		// One grab leaves 7 on the food label and yields two stars; retry stays disabled until the
		// screen has run for about a second.
		GameLevelManager.Instance.RatGrabbedFood();
		Click("OpenTools");
		Click("FakeVictory");
		GameOver gameOver = GameOver.Instance;
		Assert.Equal("7", gameOver.foodRemainingLabel.text);
		Assert.Equal("0", gameOver.killCountLabel.text);
		Assert.False(gameOver.retryButton.isEnabled);
		Run(1f);
		Assert.True(gameOver.TwoStar.gameObject.activeSelf);
		Assert.False(gameOver.ThreeStar.gameObject.activeSelf);
		Assert.True(gameOver.retryButton.isEnabled);
		Assert.True(gameOver.playNextLevelButton.isEnabled);
		Assert.Contains("GameWin", MasterAudio.Played);
	}

	[Fact]
	public void TheGameOverScreenShowsALoss()
	{
		StartLevel();
		Click("OpenTools");
		Click("FakeLoose");
		GameOver gameOver = GameOver.Instance;
		Run(1f);
		Assert.Equal("You Lose!!", gameOver.levelCompleteLabel.text);
		Assert.Equal("0", gameOver.bonusLabel.text);
		Assert.Equal("star_blank_big", gameOver.OneStar.spriteName);
		Assert.False(gameOver.playNextLevelButton.isEnabled);
		Assert.True(gameOver.quitButton.isEnabled);

		Click(gameOver.quitButton);
		// Button2 declines the quit question, so the game-over screen stays and next level stays
		// off after a loss.
		Click(Message.Button2GameObject.transform);
		Assert.True(gameOver.gameOverScreen.activeSelf);
		Assert.False(gameOver.playNextLevelButton.isEnabled);
	}

	[Fact]
	public void GameOverButtonsRetryGoOnAndQuit()
	{
		StartLevel();
		Find<DevTools>().FakeVictory();
		// Run(1.5f) waits past the second in which the game-over buttons are off.
		Run(1.5f);
		Click(GameOver.Instance.retryButton);
		Assert.Equal((int)Scene.Level1, Application.loadedLevel);
		Assert.False(GameOver.Instance.gameOverScreen.activeSelf);

		Find<DevTools>().FakeVictory();
		Run(1.5f);
		Click(GameOver.Instance.playNextLevelButton);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, GameData.CommonData.CurrentLevel);

		Find<DevTools>().FakeVictory();
		Run(1.5f);
		Click(GameOver.Instance.quitButton);
		Assert.Equal("Do you want to quit ?", Message.Message.text);
		Click(Message.Button1GameObject.transform);
		Assert.Equal((int)Scene.HousePanning, Application.loadedLevel);
	}

	[Fact]
	public void TheLastLevelOffersNoNextLevel()
	{
		StartMenu();
		// Level30, loaded directly, is the last level: its win must offer retry but no next level.
		GameManager.Instance.LoadLevel(Scene.Level30);
		Run(0.1f);
		Find<DevTools>().FakeVictory();
		Run(1.5f);
		Assert.True(GameOver.Instance.retryButton.isEnabled);
		Assert.False(GameOver.Instance.playNextLevelButton.isEnabled);
	}

	[Fact]
	public void PauseStopsTheRatsAndResumeLetsThemGo()
	{
		StartLevel();
		Rat rat = FirstRat();
		Click(HUD.Instance.PauseButton.transform);
		Assert.True(PauseScreen.Instance.PauseMenuPanel.activeSelf);
		Assert.True(HUD.Instance.BackGroundImage.activeSelf);
		Vector3 where = rat.transform.position;
		int rats = Rats().Count;
		Run(5f);
		// Over 5 s of pause the rat must not move and no rat may appear or vanish.
		Assert.Equal(where, rat.transform.position);
		Assert.Equal(rats, Rats().Count);

		Click("Resume");
		Assert.False(PauseScreen.Instance.PauseMenuPanel.activeSelf);
		Run(0.5f);
		Assert.NotEqual(where, rat.transform.position);
	}

	[Fact]
	public void WavesGoOnWhenTheLastRatsDiedDuringThePause()
	{
		StartLevel();
		FirstRat();
		Run(3.5f);
		Click(HUD.Instance.RMPButton);
		Run(5.5f);
		Click(HUD.Instance.PauseButton.transform);
		// All rats must be gone during the pause, and a new one must show within 1.5 s of Resume.
		Run(2f);
		Assert.Empty(Rats());
		Click("Resume");
		Run(1.5f);
		Assert.NotEmpty(Rats());
	}

	[Fact]
	public void WavesFromASingleEntryPointGoOn()
	{
		StartMenu();
		GameManager.Instance.LoadLevel(Scene.Level1);
		Run(0.05f);
		RatWaveGenerator generator = Find<RatWaveGenerator>();
		// Only 0.05 s after loading, the generator keeps just its first entry point and the
		// manager's private SpawnPointList, reached by reflection, loses the three entries after
		// its first.
		generator.EntryPointList.RemoveRange(1, generator.EntryPointList.Count - 1);
		FieldInfo spawnPoints = typeof(RatWaveManager).GetField("SpawnPointList", BindingFlags.NonPublic | BindingFlags.Instance);
		((List<SpawnPoint>)spawnPoints.GetValue(RatWaveManager.Instance)).RemoveRange(1, 3);
		foreach (WavePattern pattern in generator.WavePatternList)
			foreach (Wave wave in pattern.WaveInfo)
				wave.StartPointRangeTo = 1f;
		// Run goes on a worker task with a 60 s wall-clock limit, so a wave loop that never
		// returns fails the test instead of hanging it.
		Assert.True(Task.Run(() => Run(6f)).Wait(TimeSpan.FromSeconds(60)), "the waves froze");
		Assert.True(Rats().Count > 1);
	}

	[Fact]
	public void RestartReloadsAndAbortLeavesTheLevel()
	{
		StartLevel();
		FirstRat();
		Click(HUD.Instance.PauseButton.transform);
		Click("Restart");
		// Button2 declines the restart and leaves the pause menu open; Button1 then reloads Level1
		// with no rats.
		Click(Message.Button2GameObject.transform);
		Assert.True(PauseScreen.Instance.PauseMenuPanel.activeSelf);
		Click("Restart");
		Click(Message.Button1GameObject.transform);
		Run(0.1f);
		Assert.Equal((int)Scene.Level1, Application.loadedLevel);
		Assert.Empty(Rats());

		Click(HUD.Instance.PauseButton.transform);
		Click("Abort");
		Click(Message.Button1GameObject.transform);
		Assert.Equal((int)Scene.HousePanning, Application.loadedLevel);
	}

	[Fact]
	public void ThePauseMenuAndDevToolsLoadOtherScenes()
	{
		StartLevel();
		Click(HUD.Instance.PauseButton.transform);
		Click("MainMenu");
		Assert.Equal((int)Scene.HousePanning, Application.loadedLevel);

		Click(MainMenuManager.Instance.PlayBtn);
		Click("Level1");
		Click("OpenTools");
		Click("NextScene");
		Assert.Equal("Level2", Application.loadedLevelName);

		// Steps with NextScene from Level2 until Level30 is loaded.
		while (Application.loadedLevel != (int)Scene.Level30)
		{
			Click("OpenTools");
			Click("NextScene");
		}
		Find<DevTools>().FakeVictory();
		Run(1.5f);
		Assert.True(GameOver.Instance.retryButton.isEnabled);
		Assert.False(GameOver.Instance.playNextLevelButton.isEnabled);
	}
}
