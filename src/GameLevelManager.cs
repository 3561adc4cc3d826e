using UnityEngine;

/// <summary>
/// Runs a level: starts the waves, counts kills and food, pauses and resumes the rats around menus,
/// traps, weapons and the store, and ends the level in a win or a loss.
/// </summary>
public class GameLevelManager : MonoBehaviour {

	#region Public Variables

		public LevelInfo levelInfo;

		/// <summary>
		/// Damage a tap and a swipe do to the rat under the finger.
		/// </summary>
		public int TapDamage = 50;
		public int SwipeDamage = 100;

		/// <summary>
		/// Coins paid at a win for each food item still on the table.
		/// </summary>
		public int CoinsPerFoodItem = 10;

		public Store Store;
		public NotificationsManager NotificationsManager;

	#endregion

	#region Private Variables

		private static GameLevelManager _instance;

		private HUD _hud;
		private RatWaveManager _ratWaveManager;
		private TrapManager _trapManager;
		private int _totalFoodCount;
		private bool _isGameOver;

	#endregion

	#region Properties

		public static GameLevelManager Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<GameLevelManager>();
				}
				return _instance;
			}
		}

	#endregion

	#region Unity Methods

		/// <summary>
		/// The level starts with every food item on the table and the waves after the kill target;
		/// it is recorded as the current level, 1 for Level1 to 30 for Level30.
		/// </summary>
		void Start() {
			GameData.CommonData.CurrentLevel = Application.loadedLevel - (int)Scene.Level1 + 1;
			_hud = HUD.Instance;
			_ratWaveManager = RatWaveManager.Instance;
			_trapManager = TrapManager.Instance;

			_totalFoodCount = GameObject.FindGameObjectsWithTag(Tags.FoodItem).Length;
			GameData.CurrentLevelData = new LevelData { FoodRemCount = _totalFoodCount };

			_hud.ShowHUD();
			_hud.Show(_totalFoodCount);

			_ratWaveManager.minimumRatKillCount = levelInfo.minRatsKillCount;
			_ratWaveManager.Initialize();
		}

		/// <summary>
		/// A tap hits the rat under the finger.
		/// </summary>
		void OnTap(TapGesture gesture) {
			Rat rat = gesture.Selection != null ? gesture.Selection.GetComponent<Rat>() : null;
			if (rat != null) {
				rat.DoDamage(TapDamage, DamageType.Tap, 0f);
			}
		}

		void OnSwipe(SwipeGesture gesture) {
			Rat rat = gesture.Selection != null ? gesture.Selection.GetComponent<Rat>() : null;
			if (rat != null) {
				rat.DoDamageOnSwipe(SwipeDamage, DamageType.Swipe, gesture, 0f);
			}
		}

	#endregion

	#region Level Flow

		public void RatKilled(DamageType damageType) {
			GameData.CurrentLevelData.RatKillCount++;
			_hud.UpdateHUD();
		}

		public void RatGrabbedFood() {
			GameData.CurrentLevelData.FoodRemCount--;
			_hud.UpdateHUD();
		}

		/// <summary>
		/// A win: three stars with all the food left, two with at least half, else one, and a bonus
		/// in coins for the food left. The result is saved.
		/// </summary>
		public void GameFinished() {
			if (_isGameOver) {
				return;
			}
			LevelData level = GameData.CurrentLevelData;
			if (level.FoodRemCount >= _totalFoodCount) {
				level.LevelRating = Rating.ThreeStar;
			}
			else if (level.FoodRemCount * 2 >= _totalFoodCount) {
				level.LevelRating = Rating.TwoStar;
			}
			else {
				level.LevelRating = Rating.OneStar;
			}
			level.LevelBonus = level.FoodRemCount * CoinsPerFoodItem;

			GameData.CommonData.CurrencyBalance += level.LevelBonus;
			GameData.CommonData.SaveToPlayerPref();
			GameData.SaveLevelResult(Application.loadedLevel - (int)Scene.Level1, level.LevelBonus, level.LevelRating);

			NotificationsManager.Show(new BonusType { BonusTitle = "Level Bonus", Coins = level.LevelBonus }, level.LevelBonus);
			EndLevel();
		}

		/// <summary>
		/// A loss: no stars and no bonus.
		/// </summary>
		public void GameFailed() {
			if (_isGameOver) {
				return;
			}
			GameData.CurrentLevelData.LevelRating = Rating.ZeroStar;
			GameData.CurrentLevelData.LevelBonus = 0;
			EndLevel();
		}

		private void EndLevel() {
			_isGameOver = true;
			_ratWaveManager.StopSpawning();
			WeaponManager.Instance.StopAllWeapons();
			_hud.HideHUD();
			GameOver.Instance.Show();
		}

		public void PauseSelected() {
			PauseLevel();
			PauseScreen.Instance.Show();
		}

		public void ResumeSelected() {
			PauseScreen.Instance.Hide();
			ResumeLevel();
		}

		public void RestartSelected() {
			GameManager.Instance.LoadLevel((Scene)Application.loadedLevel);
		}

		public void QuitSelected() {
			GameManager.Instance.LoadLevel(Scene.HousePanning);
		}

		public void PlayNextLevel() {
			GameManager.Instance.LoadLevel((Scene)(Application.loadedLevel + 1));
		}

		private void PauseLevel() {
			_ratWaveManager.GamePaused();
			_trapManager.PauseAllTrap();
		}

		private void ResumeLevel() {
			ResumeRats();
			_trapManager.ResumeAllTraps();
		}

		/// <summary>
		/// GameResumed also moves the waves on when the last rats died while the level waited.
		/// </summary>
		private void ResumeRats() {
			_ratWaveManager.GameResumed();
		}

		/// <summary>
		/// The weapons tray and the pause button come back with the stock counts brought up to date.
		/// </summary>
		private void ShowWeaponsTray() {
			_hud.EnableWeaponsRoll();
			_hud.EnablePauseButton();
			_hud.UpdateHUD();
		}

	#endregion

	#region Traps

		/// <summary>
		/// The rats wait while the player places the trap.
		/// </summary>
		public void RatTrappedButtonClicked(RatTrapType trapType) {
			_ratWaveManager.GamePaused();
			_trapManager.CurrentTrapType = trapType;
			_trapManager.Show();
		}

		/// <summary>
		/// The placement time ran out: nothing is used.
		/// </summary>
		public void RatTrapPlacementOnComplete() {
			ShowWeaponsTray();
			ResumeRats();
		}

		/// <summary>
		/// A trap was placed: one is taken from its stock.
		/// </summary>
		public void RatTrapPlacementOnComplete(RatTrapType trapType) {
			CommonData data = GameData.CommonData;
			switch (trapType) {
			case RatTrapType.SpringTrap:
				data.SpringTraps--;
				break;
			case RatTrapType.GlueTrap:
				data.GlueTraps--;
				break;
			case RatTrapType.LandMine:
				data.Mines--;
				break;
			case RatTrapType.FireCracker:
				data.Crackers--;
				break;
			}
			data.SaveToPlayerPref();
			RatTrapPlacementOnComplete();
		}

	#endregion

	#region Weapons

		public void RMPSelected() {
			if (GameData.CommonData.RMPs > 0 && WeaponManager.Instance.TriggerRMPWeapon()) {
				GameData.CommonData.RMPs--;
				GameData.CommonData.SaveToPlayerPref();
			}
			else {
				ShowWeaponsTray();
			}
		}

		public void MP3Selected() {
			if (GameData.CommonData.MP3s > 0 && WeaponManager.Instance.TriggerMP3Weapon()) {
				GameData.CommonData.MP3s--;
				GameData.CommonData.SaveToPlayerPref();
			}
			else {
				ShowWeaponsTray();
			}
		}

		public void RMPExplosionComplete() {
			_ratWaveManager.ResumeWave();
			ShowWeaponsTray();
		}

		public void MP3Complete() {
			_ratWaveManager.ResumeWave();
			ShowWeaponsTray();
		}

	#endregion

	#region Store

		/// <summary>
		/// The HUD has hidden itself; the level waits while the store is open.
		/// </summary>
		public void OnStoreButtonClicked() {
			PauseLevel();
			Store.Show();
		}

		/// <summary>
		/// Wired to the store's back-to-game button beside Store.BackToMenuButton_Click.
		/// </summary>
		public void OnStoreBackToGameClicked() {
			_hud.ShowHUD();
			_hud.UpdateHUD();
			ResumeLevel();
		}

	#endregion
}
