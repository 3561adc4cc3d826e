using UnityEngine;

/// <summary>
/// Kept across scene loads: loads the scenes.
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

	public void LoadLevel(Scene scene) {
		Application.LoadLevel((int)scene);
	}
}
