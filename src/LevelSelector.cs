/*
 * Drives one level tile on the level-progression screen, and defines the event data that carries a
 * selected level. Awake decides the lock state: a tile unlocks only when the previous level's
 * rating is above zero. It then shows either the lock sprite or the unlocked sprite with its label
 * and three stars, marking as many stars as the rating achieved. Clicking an unlocked tile
 * highlights it and reports LevelIndex to the LevelProgressionScreen singleton.
 */
using UnityEngine;
using System;

public class LevelSelectedEventArgs : EventArgs {
	public Scene SelectedLevel;	
}

public class LevelSelector : MonoBehaviour {

	#region Public Variables

		public int LevelIndex;

		public UISprite UnLockedSprite;
		public UISprite LokedSprite;
		public UILabel Label;
		public UISprite[] Star;

	#endregion

	#region Private Variables

		private LevelProgressionScreen _levelProgressionScreen;	
		private bool _canLoadTheScene;

	#endregion




	#region Unity Methods

		void Start () {
			
		}
	
		void Awake () {
			_levelProgressionScreen = LevelProgressionScreen.Instance;
			// The collider is sized to the unlocked sprite so that the whole tile receives clicks.
			gameObject.GetComponent<BoxCollider>().size = new Vector3(UnLockedSprite.width, UnLockedSprite.height, 1);
			
			Rating previouStar = GameData.GetPreviousLevelStar(LevelIndex);
			// The star loops index Star directly by this count, so the rating must not exceed
			// Star's length.
			int numStarAchived = (int) GameData.GetLevelStar(LevelIndex);
			if (previouStar > 0) {
			
				_canLoadTheScene = true;
				LokedSprite.gameObject.SetActive(false);
				UnLockedSprite.gameObject.SetActive(true);
				Label.gameObject.SetActive(true);
				Star[0].gameObject.SetActive(true);
				Star[1].gameObject.SetActive(true);
				Star[2].gameObject.SetActive(true);
				for (int i = 0; i < numStarAchived; i++) {
					Star[i].spriteName = "Level_Progression_StarAchived";
				}
			}
			else {
				_canLoadTheScene = false;
				LokedSprite.gameObject.SetActive(true);
				UnLockedSprite.gameObject.SetActive(false);
				Label.gameObject.SetActive(false);
				Star[0].gameObject.SetActive(false);
				Star[1].gameObject.SetActive(false);
				Star[2].gameObject.SetActive(false);
				for (int i = 0; i < numStarAchived; i++) {
					Star[i].spriteName = "Level_Progression_StarAchived";
				}	
			}
		}

	#endregion


	/// <summary>
	/// Clicks on a locked tile are ignored. An unlocked tile switches to the selected sprite before
	/// it notifies the screen.
	/// </summary>
	void OnClick() {
		if (_canLoadTheScene) {
			UnLockedSprite.spriteName = "Level_Progression_SelectedLevel";
			_levelProgressionScreen.LevelSelectedAtIndex(LevelIndex);
		}
	}
}
