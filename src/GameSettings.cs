using UnityEngine;

/// <summary>
/// The player's sound settings, kept in PlayerPrefs: 1 is on, 0 is off.
/// </summary>
public class GameSettings
{
	private static GameSettings _instance;

	public static GameSettings Instance {
		get {
			if (_instance == null) {
				_instance = new GameSettings();
			}
			return _instance;
		}
	}

	public float SfxVolume {
		get { return PlayerPrefs.GetFloat("SfxVolume", 1f); }
		set { PlayerPrefs.SetFloat("SfxVolume", value); PlayerPrefs.Save(); }
	}

	public float MusicVolume {
		get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
		set { PlayerPrefs.SetFloat("MusicVolume", value); PlayerPrefs.Save(); }
	}
}
