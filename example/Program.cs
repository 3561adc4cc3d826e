/*
 * Plays one scripted session: it opens level 1 from the menu, shops, taps a rat, sets a spring
 * trap, fires an RMP, pauses and resumes. It then taps every rat until the game over screen shows,
 * and goes back to the menu. Each action is followed by Engine.Advance, the only way time moves,
 * so it takes effect before Show prints a screen's text. Objects are found by the names Scenes
 * gives them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (scenes, frames, the player's input) and plays one scripted
/// session, printing what the screens show. It ends on simulated time.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel((int)Scene.HousePanning);
		Engine.Advance(0.5f);
		Show("Main menu", "coins " + GameData.CommonData.CurrencyBalance);

		Player.Click(MainMenuManager.Instance.PlayBtn);
		Engine.Advance(0.2f);
		Show("Level list", "level 1 stars " + LevelStars());
		Player.Click(GameObject.Find("Level1").transform);
		Engine.Advance(0.5f);
		Show(Application.loadedLevelName, Hud());
		Shop();

		Engine.Advance(6f);
		List<Rat> rats = Rats();
		Show("Rats on the table", rats.Count.ToString());
		if (rats.Count > 0)
		{
			Player.Tap(rats[0].transform.position);
			Engine.Advance(0.1f);
			Health label = UnityEngine.Object.FindObjectOfType<Health>();
			Show("Tapped " + rats[0].name, "it shows " + (label != null ? label.Label.text : "nothing"));
			PlaceSpringTrap(rats[0]);
		}

		Player.Click(HUD.Instance.RMPButton);
		Engine.Advance(6f);
		Show("RMP fired", Hud());

		Player.Click(HUD.Instance.PauseButton.transform);
		Engine.Advance(0.1f);
		Show("Paused", "pause menu shown " + PauseScreen.Instance.PauseMenuPanel.activeSelf);
		Player.Click(GameObject.Find("Resume").transform);
		Engine.Advance(0.1f);
		Show("Resumed", "pause menu shown " + PauseScreen.Instance.PauseMenuPanel.activeSelf);

		GameOver gameOver = GameOver.Instance;
		// Taps every rat each quarter second until the game over screen is active, giving up after
		// 240 simulated seconds, at most 960 passes.
		for (float t = 0f; t < 240f && !gameOver.gameOverScreen.activeSelf; t += 0.25f)
		{
			foreach (Rat rat in Rats())
				Player.Tap(rat.transform.position);
			Engine.Advance(0.25f);
		}
		Engine.Advance(2f);
		Show("Game over", gameOver.levelCompleteLabel.text + ", kills " + gameOver.killCountLabel.text + ", food left "
		     + gameOver.foodRemainingLabel.text + ", bonus " + gameOver.bonusLabel.text + ", stars " + GameOverStars(gameOver)
		     + ", coins " + GameData.CommonData.CurrencyBalance);

		// Quit raises the message box, and its first button is pressed before the menu's Play
		// button.
		Player.Click(gameOver.quitButton);
		Engine.Advance(0.1f);
		Player.Click(UnityEngine.Object.FindObjectOfType<MessageBox>().Button1GameObject.transform);
		Engine.Advance(0.5f);
		Player.Click(MainMenuManager.Instance.PlayBtn);
		Engine.Advance(0.2f);
		Show(Application.loadedLevelName, "level 1 stars " + LevelStars());
		Application.Quit();
	}

	/// <summary>
	/// Buys a spring trap and an RMP in the store, paging through it, and goes back to the game.
	/// </summary>
	private static void Shop()
	{
		// The store opens with a message that is printed and dismissed. Next is clicked after each
		// of the six items, and for the spring trap and the RMP the purchase message is read
		// before dismissing it.
		Player.Click(GameObject.Find("StoreButton").transform);
		Engine.Advance(0.1f);
		MessageBox message = UnityEngine.Object.FindObjectOfType<MessageBox>();
		Show("Store", message.Message.text);
		Player.Click(message.Button1GameObject.transform);
		Store store = UnityEngine.Object.FindObjectOfType<Store>();
		foreach (StoreItemStatus item in store.StoreItems)
		{
			if (item.ItemStatus.Item == StoreItem.SpringTrap || item.ItemStatus.Item == StoreItem.RMP)
			{
				Player.Click(item.BuyButton);
				string said = message.Message.text;
				Player.Click(message.Button1GameObject.transform);
				Show("Buy " + item.ItemStatus.Item, said + " Coins " + store.CurrencyCollected.text);
			}
			Player.Click(store.NextButton);
		}
		Player.Click(store.BackToGameButton);
		Engine.Advance(0.1f);
		Show("Back to the game", Hud());
	}

	/// <summary>
	/// Sets a spring trap between the rat and the food it runs to.
	/// </summary>
	private static void PlaceSpringTrap(Rat rat)
	{
		// The click runs first, so the button is pressed before the rat is checked, and a hidden
		// or disabled button reports none left.
		if (!Player.Click(HUD.Instance.SpringTrapButton) || rat == null || rat.Target == null)
		{
			Show("Spring trap", "none left");
			return;
		}
		Vector3 food = rat.Target.transform.position;
		Vector3 toRat = rat.transform.position - food;
		// The tap lands between food and rat, at most one unit from the food: a rat 3 away puts
		// the trap 1 from the food, and a rat 0.5 away puts it on the rat.
		Player.Tap(food + toRat.normalized * Math.Min(1f, toRat.magnitude));
		Engine.Advance(0.1f);
		Show("Spring trap placed", Hud());
		Engine.Advance(4f);
		Show("A rat ran into it", Hud());
	}

	/// <summary>
	/// The rats on the table.
	/// </summary>
	public static List<Rat> Rats()
	{
		List<Rat> rats = new List<Rat>();
		foreach (Transform child in RatWaveManager.Instance.transform)
			rats.Add(child.GetComponent<Rat>());
		return rats;
	}

	private static string Hud()
	{
		HUD hud = HUD.Instance;
		// The food value prints as a whole percent, so 0.75 shows as 75.
		return "kills " + hud.ratsKilledCountLabel.text + " " + hud.targetRatsLabel.text + ", food " + hud.foodRemainingProgress.value.ToString("P0")
		       + ", RMP " + hud.RMPLabel.text + ", MP3 " + hud.MP3Label.text + ", spring " + hud.SpringTrapLabel.text
		       + ", glue " + hud.GlueTrapLabel.text + ", mines " + hud.MineLabel.text + ", crackers " + hud.CrackersLabel.text;
	}

	private static int LevelStars()
	{
		int stars = 0;
		// Counts Level1's stars showing the achieved sprite; Scenes creates them blank.
		foreach (UISprite star in GameObject.Find("Level1").GetComponent<LevelSelector>().Star)
			if (star.spriteName == "Level_Progression_StarAchived")
				stars++;
		return stars;
	}

	private static int GameOverStars(GameOver gameOver)
	{
		int stars = 0;
		foreach (UISprite star in new[] { gameOver.OneStar, gameOver.TwoStar, gameOver.ThreeStar })
			if (star.gameObject.activeSelf)
				stars++;
		return stars;
	}

	private static void Show(string screen, string shows)
	{
		Console.WriteLine("[" + Time.time.ToString("F1") + "s] " + screen + ": " + shows);
	}
}
