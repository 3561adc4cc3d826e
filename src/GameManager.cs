using UnityEngine;

/// <summary>
/// Kept across scene loads: loads the scenes and records the level being played.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager _instance;

	public static GameManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The main menu brings a new GameManager each time it loads; only the first one stays.
	/// </summary>
	void Awake() {
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Loads the scene; a level is recorded as the current level, 1 for Level1 to 30 for Level30.
	/// </summary>
	public void LoadLevel(Scene scene) {
		if (scene >= Scene.Level1) {
			GameData.CommonData.CurrentLevel = scene - Scene.Level1 + 1;
		}
		Application.LoadLevel((int)scene);
	}
}
