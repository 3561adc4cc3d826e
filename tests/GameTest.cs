using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, with its own saved data, in the scenes the start builds.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Scenes.Register();
	}

	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		UnityEngine.Random.seed = 7;
		MasterAudio.Played.Clear();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(PrefsFile);
	}

	/// <summary>
	/// The program starts again: the saved data is read back from its file.
	/// </summary>
	protected void Restart()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		StartMenu();
	}

	protected static void Run(float seconds)
	{
		Engine.Advance(seconds);
		Assert.Empty(Engine.Errors);
	}

	protected static void Click(Component target)
	{
		Assert.True(Player.Click(target), target.name + " can't be clicked");
		Run(0.05f);
	}

	protected static void Click(string name)
	{
		Click(GameObject.Find(name).transform);
	}

	protected static void StartMenu()
	{
		Application.LoadLevel((int)Scene.HousePanning);
		Run(0.1f);
	}

	protected static void StartLevel(int level = 1)
	{
		StartMenu();
		Click(MainMenuManager.Instance.PlayBtn);
		Click("Level" + level);
		Run(0.1f);
		Assert.Equal("Level" + level, Application.loadedLevelName);
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	protected static List<Rat> Rats()
	{
		return Program.Rats();
	}

	/// <summary>
	/// Waits until the first rats are on the table and gives back the first one.
	/// </summary>
	protected static Rat FirstRat()
	{
		for (int i = 0; i < 100 && Rats().Count == 0; i++)
			Run(0.1f);
		return Rats()[0];
	}

	/// <summary>
	/// Taps every rat until the level ends.
	/// </summary>
	protected static void PlayToTheEnd()
	{
		for (int i = 0; i < 800 && !GameOver.Instance.gameOverScreen.activeSelf; i++)
		{
			foreach (Rat rat in Rats())
				Player.Tap(rat.transform.position);
			Run(0.25f);
		}
	}

	protected static MessageBox Message
	{
		get { return Find<MessageBox>(); }
	}
}
