/*
 * Places each trap and fires each weapon in a running level, then checks the HUD, stock counts,
 * rat states, kill count and sounds. Placement takes a HUD button click, a tap on the table and a
 * delay before the trap is set. PlaceInPath aims the tap at the rat's route so the rat meets the
 * trap.
 */
using UnityEngine;
using Xunit;

public class TrapAndWeaponTests : GameTest
{
	/// <summary>
	/// Sets the trap on the table between the rat and the food it runs to.
	/// </summary>
	private static void PlaceInPath(UIButton trapButton, Rat rat)
	{
		Click(trapButton);
		Vector3 food = rat.Target.transform.position;
		Vector3 toRat = rat.transform.position - food;
		// The tap falls on the line from the food to the rat, 0.5 to 1 unit from the food. A rat 3
		// units away gets the trap 1 unit out; a rat 0.3 away gets it 0.5 out, past the rat.
		Player.Tap(food + toRat.normalized * Mathf.Clamp(toRat.magnitude, 0.5f, 1f));
		Run(0.1f);
	}

	[Theory]
	[InlineData(RatTrapType.SpringTrap)]
	[InlineData(RatTrapType.GlueTrap)]
	[InlineData(RatTrapType.LandMine)]
	[InlineData(RatTrapType.FireCracker)]
	public void ATrapPlacedInARatsPathCatchesIt(RatTrapType trapType)
	{
		StartLevel();
		HUD hud = HUD.Instance;
		// The arrays are indexed by the enum's integer value, so their order must follow
		// RatTrapType.
		UIButton[] buttons = { hud.SpringTrapButton, hud.GlueTrapButton, hud.MineButton, hud.CrackersButton };
		UILabel[] counts = { hud.SpringTrapLabel, hud.GlueTrapLabel, hud.MineLabel, hud.CrackersLabel };
		string[] sounds = { "SpringTrapSnap", "GlueTrapSnap", "LandMineSnap", "CrackerBang" };
		Rat rat = FirstRat();
		Vector3 where = rat.transform.position;
		PlaceInPath(buttons[(int)trapType], rat);
		Assert.False(hud.WeaponScroll.activeSelf);
		Assert.Single(TrapManager.Instance.transform);
		// While the trap is being placed, the weapon scroll is hidden and the rat stands still.
		Assert.Equal(where, rat.transform.position);

		Run(1.2f);
		Assert.True(hud.WeaponScroll.activeSelf);
		Assert.True(hud.PauseButton.activeSelf);
		Assert.Equal((CommonData.DefaultItemStock - 1).ToString(), counts[(int)trapType].text);
		// Waits up to 100 steps of 0.1 s for the rat to die; a destroyed Unity object compares
		// equal to null.
		for (int i = 0; i < 100 && rat != null; i++)
			Run(0.1f);
		Assert.True(rat == null);
		Assert.Equal(1, GameData.CurrentLevelData.RatKillCount);
		Assert.Contains(sounds[(int)trapType], MasterAudio.Played);
		Run(3f);
		Assert.Empty(TrapManager.Instance.transform);
	}

	[Fact]
	public void ATrapOffTheTableIsRefusedAndCanBePlacedAgain()
	{
		StartLevel();
		FirstRat();
		Click(HUD.Instance.SpringTrapButton);
		TrapDescriptionPanel panel = TrapManager.Instance.TrapDescriptionPanel;
		Assert.True(panel.TrapStartPannel.activeSelf);
		Player.Tap(new Vector3(14f, 0f, 0f));
		Assert.True(panel.TrapErrorPannel.activeSelf);
		// A tap off the table shows the error panel but keeps placement open, so the next tap on
		// the table still sets the trap and uses one.
		Assert.False(panel.TrapStartPannel.activeSelf);

		Player.Tap(new Vector3(-6f, 0f, -4f));
		Run(1.2f);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Single(TrapManager.Instance.transform);
		Assert.Equal(CommonData.DefaultItemStock - 1, GameData.CommonData.SpringTraps);
	}

	[Fact]
	public void APlacementThatTimesOutUsesNoTrap()
	{
		StartLevel();
		Rat rat = FirstRat();
		Click(HUD.Instance.GlueTrapButton);
		Assert.True(TrapManager.Instance.LoadingSlider.gameObject.activeSelf);
		Run(2.5f);
		// The bar is about half full at 2.5 s, so placement times out after roughly 5 s. This
		// closes both panels, leaves the glue trap stock unchanged and lets the rat move again.
		Assert.InRange(TrapManager.Instance.LoadingSlider.Slider.value, 0.4f, 0.6f);
		Vector3 where = rat.transform.position;
		Run(3f);
		Assert.False(TrapManager.Instance.TrapDescriptionPanel.gameObject.activeSelf);
		Assert.False(TrapManager.Instance.LoadingSlider.gameObject.activeSelf);
		Assert.True(HUD.Instance.WeaponScroll.activeSelf);
		Assert.Equal(CommonData.DefaultItemStock, GameData.CommonData.GlueTraps);
		Run(0.5f);
		Assert.NotEqual(where, rat.transform.position);
	}

	[Fact]
	public void TheRMPKillsEveryRatAndTheWavesGoOnAfterIt()
	{
		StartLevel();
		FirstRat();
		Run(1.5f);
		int rats = Rats().Count;
		Click(HUD.Instance.RMPButton);
		Assert.All(Rats(), rat => Assert.Equal(RatState.ReactOnRMP, rat.CurrentRatState));
		// Every rat reacts at once and all count as kills. The pause button returns after 5.5 s,
		// and 3 s later new rats are running to food.
		Assert.Equal(rats, GameData.CurrentLevelData.RatKillCount);
		Assert.Equal(CommonData.DefaultItemStock - 1, GameData.CommonData.RMPs);
		Assert.Contains("RMPBlast", MasterAudio.Played);
		RMP blast = Find<RMP>();
		Assert.False(HUD.Instance.PauseButton.activeSelf);
		Run(5.5f);
		Assert.True(HUD.Instance.PauseButton.activeSelf);
		Assert.Equal((CommonData.DefaultItemStock - 1).ToString(), HUD.Instance.RMPLabel.text);
		Run(3f);
		Assert.NotEmpty(Rats());
		Assert.All(Rats(), rat => Assert.Equal(RatState.RunToFood, rat.CurrentRatState));

		Find<DevTools>().FakeVictory();
		Assert.False(blast.Effect.activeSelf);
		Assert.False(blast.gameObject.activeSelf);
	}

	[Fact]
	public void TheMP3DrivesEveryRatAwayToItsDeath()
	{
		StartLevel();
		Rat rat = FirstRat();
		Click(HUD.Instance.MP3Button);
		Assert.Equal(RatState.ReactOnMP3, rat.CurrentRatState);
		Assert.Contains("MP3Music", MasterAudio.Played);
		Run(6.5f);
		Assert.True(HUD.Instance.WeaponScroll.activeSelf);
		Assert.Equal(CommonData.DefaultItemStock - 1, GameData.CommonData.MP3s);
		// The MP3 ends within 6.5 s, and the rat is dead by 10.5 s.
		Run(4f);
		Assert.True(rat == null);

		Click(HUD.Instance.RMPButton);
		GameLevelManager.Instance.MP3Selected();
		Find<DevTools>().FakeVictory();
		Run(0.05f);
		// After an RMP, an MP3 and a victory in a row, the camera is at (0, 20, 0) and the pause
		// button is still hidden after 6 s.
		Assert.Equal(new Vector3(0f, 20f, 0f), Camera.main.transform.position);
		Run(6f);
		Assert.False(HUD.Instance.PauseButton.activeSelf);
	}

	[Fact]
	public void AGlueTrapTooWeakToKillLetsTheRatGoOn()
	{
		StartLevel();
		// Set on the glue trap's component before placement, a damage factor of 50 leaves the rat
		// alive: it reacts, then goes back to food after 1.2 s with no kill.
		TrapManager.Instance.GlueTrap.GetComponent<GlueTrap>().DamageFactor = 50f;
		Rat rat = FirstRat();
		PlaceInPath(HUD.Instance.GlueTrapButton, rat);
		for (int i = 0; i < 100 && rat.CurrentRatState != RatState.ReactOnGlueTrap; i++)
			Run(0.1f);
		Assert.Equal(RatState.ReactOnGlueTrap, rat.CurrentRatState);
		Run(1.2f);
		Assert.Equal(RatState.RunToFood, rat.CurrentRatState);
		Assert.Equal(0, GameData.CurrentLevelData.RatKillCount);
	}

	[Fact]
	public void AWeaponWithoutStockDoesNotFire()
	{
		StartLevel();
		Rat rat = FirstRat();
		GameData.CommonData.RMPs = 0;
		HUD.Instance.UpdateHUD();
		Assert.False(HUD.Instance.RMPButton.isEnabled);
		// Calling RMPSelected directly with no stock still does not fire, so the rat keeps running
		// to food.
		GameLevelManager.Instance.RMPSelected();
		Run(0.1f);
		Assert.Equal(RatState.RunToFood, rat.CurrentRatState);
	}
}
