/*
 * Runs the main menu's home screen. It switches between the home panel and the
 * LevelProgressionScreen, plays the intro movie, and keeps the sfx and music toggles in step with
 * GameSettings and the MasterAudio buses. Start subscribes to the level screen's level-selected
 * and back events, and LoadLevel detaches them before handing the scene to GameManager. The home
 * buttons' colliders are turned off whenever another screen or the movie covers the menu and
 * turned back on when it returns, so taps cannot reach hidden buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class MainMenuManager : MonoBehaviour {

	#region Public Variables
	
		public UISprite HelpBtn, PlayBtn,PlayIntoBtn; 
		public UIToggle SfxButton, MusicButton;
		
		public UITexture HomeBkg;
	
		public GameObject HomeScreenGO, HelpScreenGO, SettingsScreenGO;
	
		public LevelProgressionScreen LevelProgressionScreen;
	#endregion
	
	#region Private Variables
	
		private static MainMenuManager _instance;	
	
		private GameManager _gameManager;
	
	#endregion

	#region Properties

		/// <summary>
		/// On first access this looks up a MainMenuManager in the loaded scene and caches it. It
		/// stays null if none exists.
		/// </summary>
		public static MainMenuManager Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType(typeof(MainMenuManager)) as MainMenuManager;	
				}
				return _instance;
			}
		}
	
	#endregion


	#region Unity Methods
		
		void Awake() {
			// The manager is cached here so that LoadLevel can forward scenes to it.
			_gameManager = GameManager.Instance;
		}
		
		// Use this for initialization
		void Start () {
			EnableHomeScreenColliders();
			HomeScreenGO.SetActive(true);			
			// AtlasLoader is optional and is used only when attached to the same object.
			AtlasLoader atlasLoader = GetComponent(typeof(AtlasLoader)) as AtlasLoader;
			if (atlasLoader != null) {
				atlasLoader.LoadAssetsForScreen();
			}
			// Attach event handlers
			LevelProgressionScreen.LevelSelected += HandleLevelSelected;
			LevelProgressionScreen.BackSelected += HandleBackSelected;
		}

		/// <summary>
		/// Reapplies the stored volumes after a scene load, so the toggles and the audio buses
		/// match GameSettings.
		/// </summary>
		void OnLevelWasLoaded() {
				UpdateMusicAndSfxVol();
			}

	#endregion

		#region Public Methods
	
			public void Show() {
				HomeScreenGO.SetActive(true);
				EnableHomeScreenColliders();
				LevelProgressionScreen.Hide();
			}
			
			/// <summary>
			/// Removes both handlers added in Start before the level loads.
			/// </summary>
			public void LoadLevel (Scene scene) {
				LevelProgressionScreen.LevelSelected -= HandleLevelSelected;
				LevelProgressionScreen.BackSelected -= HandleBackSelected;
				_gameManager.LoadLevel(scene);
			}
			
			public void OnPlayButtonClick () {
				DisableHomeScreenColliders();
				HomeScreenGO.SetActive(false);
				LevelProgressionScreen.Show();
			
			}
			
			/// <summary>
			/// Returning from the level screen restores the home panel and its colliders.
			/// </summary>
			private void HandleBackSelected (object sender, EventArgs e) {
				HomeScreenGO.SetActive(true);
				EnableHomeScreenColliders();
	
			}
	
			private void HandleLevelSelected (object sender, LevelSelectedEventArgs e) {
				LoadLevel(e.SelectedLevel);
	
			}
			
			/// <summary>
			/// The toggle state is stored as 1 or 0 and then pushed to audio. For example, turning
			/// the toggle off sets SfxVolume to 0, which sets the SFX bus to 0.
			/// </summary>
			public void OnSfxButtonClick() {
				if (SfxButton.value) {
					GameSettings.Instance.SfxVolume = 1;
				}
				else {
					GameSettings.Instance.SfxVolume = 0;
				}
				UpdateMusicAndSfxVol();
			}
			
			public void OnMusicButtonClick() {
				if (MusicButton.value) {
					GameSettings.Instance.MusicVolume = 1;
				}
				else {
					GameSettings.Instance.MusicVolume = 0;
				}
				UpdateMusicAndSfxVol();
			}
			
			public void OnSettingsDoneButtonClick () {
				UpdateMusicAndSfxVol();
			}
			
			/// <summary>
			/// The home buttons stay unclickable during the movie. The coroutine re-enables them
			/// 0.2 seconds after it starts.
			/// </summary>
			public void OnPlayIntroButtonClick () {
				DisableHomeScreenColliders();
				Handheld.PlayFullScreenMovie("RogueratsVideo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
				StartCoroutine(EnableHomeScreen(0.2f));
			}
	
			private System.Collections.IEnumerator EnableHomeScreen(float delay) {
				yield return new WaitForSeconds(delay);
				EnableHomeScreenColliders();
			}
	
			/// <summary>
			/// Only an exact 0 counts as off. Any other value turns the toggle on, sets the SFX bus
			/// to 1 and unmutes the playlist.
			/// </summary>
			private void UpdateMusicAndSfxVol() {
					if ( GameSettings.Instance.SfxVolume == 0) {
						SfxButton.value = false;
						MasterAudio.SetBusVolumeByName("SFX", 0f);
					}
					else {
						SfxButton.value = true;
						MasterAudio.SetBusVolumeByName("SFX", 1f);
					}
	
					if ( GameSettings.Instance.MusicVolume == 0) {
						MusicButton.value = false;
						MasterAudio.MutePlaylist();
					}
					else {
						MusicButton.value = true;
						MasterAudio.UnmutePlaylist();
	            	}
		}

		void OnDestroy() {
			AtlasLoader atlasLoader = GetComponent(typeof(AtlasLoader)) as AtlasLoader;
			if (atlasLoader != null) {
					atlasLoader.LoadAssetsForScreen();
			}
			}

		public void DisableHomeScreenColliders() {
			PlayBtn.collider.enabled = false;
			PlayIntoBtn.collider.enabled = false;
			SfxButton.collider.enabled = false;
			MusicButton.collider.enabled = false;
			HelpBtn.collider.enabled = false;
		}
	
		/// <summary>
		/// Also resets the Play, Intro and Help visuals to Normal so that none stays drawn as
		/// pressed. The two toggles keep their checked state.
		/// </summary>
		public void EnableHomeScreenColliders() {
			PlayBtn.collider.enabled = true;
			PlayIntoBtn.collider.enabled = true;
			SfxButton.collider.enabled = true;
			MusicButton.collider.enabled = true;
			HelpBtn.collider.enabled = true;
			PlayBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			PlayIntoBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			HelpBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}

		/// <summary>
		/// Runs the same AtlasLoader step as OnDestroy before the application quits.
		/// </summary>
		public void QuitThisThing() {
			OnDestroy();
			Application.Quit();
		}
	
#endregion
}
