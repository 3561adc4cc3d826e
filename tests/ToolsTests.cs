/*
 * Checks the level's side features: bonus and tip notices, the developer stats and debug panels,
 * numbered screen captures, hit effects, health bars and gizmos, and a full run started from
 * Program.Main. Each test starts a scene and moves time forward with Run.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ToolsTests : GameTest
{
	[Fact]
	public void AWinShowsABonusNoticeForItsTime()
	{
		StartLevel();
		Find<DevTools>().FakeVictory();
		NotificationsManager notices = GameLevelManager.Instance.NotificationsManager;
		Assert.True(notices.NotificationScreen.activeSelf);
		Assert.Equal("200 coins!", notices.DescriptionLabel.text);
		Assert.True(notices.CoinsSprite.gameObject.activeSelf);
		Assert.False(notices.WeaponsSprite.gameObject.activeSelf);
		// A notice already on screen is not replaced: the tip is ignored and the heading stays
		// "Level Bonus". About three seconds later the notice and its coin sprite are gone.
		notices.Show("Tip", "Tap the rats");
		Assert.Equal("Level Bonus", notices.HeadingLabel.text);
		Run(3.1f);
		Assert.False(notices.NotificationScreen.activeSelf);
		Assert.False(notices.CoinsSprite.gameObject.activeSelf);
	}

	[Fact]
	public void ANoticeCanBeClosedEarlyAndAnotherShown()
	{
		StartLevel();
		NotificationsManager notices = GameLevelManager.Instance.NotificationsManager;
		notices.Show(new BonusType { BonusTitle = "Gift", SpringTraps = 1 }, 0);
		Assert.True(notices.WeaponsSprite.gameObject.activeSelf);
		notices.HideNotification();
		Assert.False(notices.NotificationScreen.activeSelf);
		// Once the gift notice is hidden, a text notice takes its place and the weapons sprite it
		// left is turned off.
		notices.Show("Tip", "Tap the rats");
		Assert.Equal("Tip", notices.HeadingLabel.text);
		Assert.Equal("Tap the rats", notices.DescriptionLabel.text);
		Assert.False(notices.WeaponsSprite.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(40, 1f, "40.0", "green")]
	[InlineData(20, 0.5f, "20.0", "yellow")]
	[InlineData(5, 1f, "5.0", "red")]
	public void TheStatsShowTheFrameRateInItsColour(int framesPerSecond, float timeScale, string shown, string colour)
	{
		StartLevel();
		Click("OpenTools");
		Click("ShowStats");
		DevTools tools = Find<DevTools>();
		Assert.Equal("Level1", tools.sceneNameLabel.text);
		if (timeScale != 1f)
			Click("SlowMotion");
		Assert.Equal(timeScale, Time.timeScale);
		// Each frame lasts 1/framesPerSecond. The finally block restores 1/30 so later tests run
		// at the usual rate. At half speed and 20 frames a second, the label still shows "20.0".
		Engine.FrameTime = 1f / framesPerSecond;
		try { Run(2f); }
		finally { Engine.FrameTime = 1f / 30f; }
		Assert.Equal(shown, tools.FPSLabel.text);
		// Looks up the expected colour by name among Color's static properties, such as
		// Color.green.
		Assert.Equal(typeof(Color).GetProperty(colour).GetValue(null), tools.FPSLabel.color);
		Click("NormalSpeed");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheDebugToolsToggleAndSetTimeAndRatType()
	{
		StartLevel();
		DebugTool debug = Find<DebugTool>();
		Click("DebugTools");
		Assert.True(debug.DebugToolsList.activeSelf);
		debug.timeScaleSlider.value = 0.25f;
		Assert.Equal(0.25f, Time.timeScale);
		debug.ratTypeList.value = "PackRat";
		// _ratType is private, so reflection is used to show that the list's choice reached the
		// tool.
		Assert.Equal(RatType.PackRat, typeof(DebugTool).GetField("_ratType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(debug));
		Click("DebugTools");
		Assert.False(debug.DebugToolsList.activeSelf);
	}

	[Fact]
	public void EachCaptureKeyWritesTheNextNumberedPicture()
	{
		string folder = Path.Combine(Path.GetTempPath(), "captures-" + Guid.NewGuid());
		string shots = Path.Combine(folder, "D:", "My Screen Shots From Unity");
		Directory.CreateDirectory(shots);
		// Seeds capture 1 so the next capture must be numbered 2. The current directory is pointed
		// at the temp folder so relative capture paths land there; the finally block restores it
		// and deletes the folder.
		File.WriteAllBytes(Path.Combine(shots, "Screen Shot_1_800x600.png"), new byte[0]);
		string cwd = Environment.CurrentDirectory;
		Environment.CurrentDirectory = folder;
		try
		{
			StartLevel();
			Input.PressKey("k");
			Run(0.05f);
			Input.PressKey("p");
			Run(0.05f);
			// Both keys write capture 2, one at each size. The 800x600 file's leading and header
			// bytes are compared, so an empty file like the seed would fail.
			byte[] png = File.ReadAllBytes(Path.Combine(shots, "Screen Shot_2_800x600.png"));
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
			Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 88 }, png[16..24]);
			Assert.True(File.Exists(Path.Combine(shots, "Screen Shot_2_1024x768.png")));
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void AHitShowsItsEffectsAndTheyGoAway()
	{
		StartLevel();
		Rat rat = FirstRat();
		Player.Tap(rat.transform.position);
		Run(0.1f);
		// The hit tints the rat red. By 0.7 s the rat is white again, while the score popup rises
		// and fades.
		Assert.Equal(new Color(1f, 0.3f, 0.25f, 1f), rat.renderer.material.color);
		Score popup = Find<Score>();
		Health label = Find<Health>();
		float height = popup.transform.position.y;
		Run(0.6f);
		Assert.Equal(Color.white, rat.renderer.material.color);
		Assert.True(popup.transform.position.y > height);
		Assert.True(popup.renderer.material.color.a < 1f);
		Run(0.5f);
		// Unity's overloaded == treats destroyed objects as null, which Assert.Null would not see.
		// The label is gone by 1.2 s and the popup by 3.2 s.
		Assert.True(label == null);
		Run(2f);
		Assert.True(popup == null);
	}

	[Fact]
	public void TheTableAndTheRatsShowWhatTheyShow()
	{
		StartLevel();
		Rat rat = FirstRat();
		Player.Tap(new Vector3(6f, 0f, 3f));
		Assert.Contains("TableTap", MasterAudio.Played);
		Run(0.1f);
		Assert.Equal(Rats().Count, GUI.Scrollbars.Count);
		Vector3 screen = Camera.main.WorldToScreenPoint(rat.transform.position);
		// There is one bar per rat, placed 55 left of the rat's screen x, with size 100, in red. A
		// collider halfway between the camera and a rat hides that rat's bar.
		Assert.Equal(screen.x - 55f, GUI.Scrollbars[0].position.x);
		Assert.Equal(100f, GUI.Scrollbars[0].size);
		Assert.Equal(Color.red, GUI.Scrollbars[0].color);
		GameObject cover = new GameObject("Cover");
		cover.transform.position = (Camera.main.transform.position + rat.transform.position) / 2f;
		cover.AddComponent<BoxCollider>();
		Run(0.05f);
		Assert.Equal(Rats().Count - 1, GUI.Scrollbars.Count);

		Engine.Selection = RatWaveManager.Instance.gameObject;
		Run(0.1f);
		Assert.Equal(4, Gizmos.Spheres.Count);
		Assert.Equal(Color.green, Gizmos.Spheres[0].color);
	}

	[Fact]
	public void TheStartPlaysItsSession()
	{
		Program.Main();
		// Main runs a whole session: the engine quits, HousePanning is the last scene loaded, and
		// level 0 holds at least one star.
		Assert.True(Engine.Quitting);
		Assert.Equal((int)Scene.HousePanning, Application.loadedLevel);
		Assert.True(GameData.GetLevelStar(0) > Rating.ZeroStar);
	}
}
