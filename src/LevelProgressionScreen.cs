/*
 * Shows and hides the level-selection panel and turns a chosen index into a LevelSelected event,
 * sometimes playing a Unity Ads placement first. Awake loads the screen's atlas, caches the HUD
 * and creates the single event-args object that every selection reuses. Outside the HousePanning
 * scene, the HUD background is shown behind the panel and the back button is hidden. Back clicks
 * hide the panel and then raise BackSelected.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Displays the immidiate 20 levels a person can have.
/// </summary>
public class LevelProgressionScreen : MonoBehaviour
{
    #region variables

    public UnityEngine.GameObject LevelProgressionParentObject;
    public UnityEngine.GameObject BackBtn;
    public UILabel addStatus;

    AtlasLoader _atlasLoader;

    string UnityAdID_IOS = "UNITY_ADS_ID_IOS";
    string UnityAdID_Android = "UNITY_ADS_ID_ANDROID";
    private static LevelProgressionScreen _instance;

    HUD _hud;
    #endregion

    #region events
    public event EventHandler<LevelSelectedEventArgs> LevelSelected;
    public event EventHandler<EventArgs> BackSelected;
    #endregion

    #region properties
    /// <summary>
    /// Created in Awake. LevelSelectedAtIndex writes SelectedLevel into it before each raise.
    /// </summary>
    LevelSelectedEventArgs levelSelectedEventArgs;
    #endregion

    #region properties
    public static LevelProgressionScreen Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LevelProgressionScreen)) as LevelProgressionScreen;
            }
            return _instance;
        }
    }
    #endregion

    #region public methods
    public void Show()
    {
        // The ad status label starts hidden each time the panel opens.
        addStatus.gameObject.SetActive(false);
        LevelProgressionParentObject.SetActive(true);
        // _hud is set in Awake, so Show needs this object to have woken first.
        if (Application.loadedLevel != (int)Scene.HousePanning)
        {
            _hud.ShowBg();
            BackBtn.SetActive(false);
        }
    }

    public void Hide()
    {
        LevelProgressionParentObject.SetActive(false);
        if (Application.loadedLevel != (int)Scene.HousePanning)
        {
            _hud.HideBg();
        }
    }

    public void LevelSelectedAtIndex(int indexValue)
    {
        // Level index 0 maps to scene 3, index 1 to scene 4, and so on.
        // One args object is reused for every selection.
        levelSelectedEventArgs.SelectedLevel = Scene.Level1 + indexValue;
        // Indices 0, 5, 10 and so on first try the placement named by UnityAdID_Android. Other
        // indices, or that placement not being ready, fall back to "pictureZone", and with neither
        // ready the event fires at once. Index 7 maps to Scene.Level1 + 7 and can only get the
        // fallback.
        if (indexValue % 5 == 0 && Advertisement.isReady(UnityAdID_Android))
        {
            // The callback ignores the ad result, so the level is raised whether the ad finished,
            // was skipped or failed.
            Advertisement.Show(UnityAdID_Android, new ShowOptions { pause = true, resultCallback = result => { OnLevelSelected(levelSelectedEventArgs); } });
        }
        else if (Advertisement.isReady("pictureZone"))
        {
            Advertisement.Show("pictureZone", new ShowOptions { pause = true, resultCallback = result => { OnLevelSelected(levelSelectedEventArgs); } });
        }
        else
        {
            OnLevelSelected(levelSelectedEventArgs);
        }
    }

    // called when the BACK button is clicked
    public void OnBackButtonClick()
    {
        // The panel is hidden before listeners are told about Back.
        Hide();
        OnBackSelected(EventArgs.Empty);
    }
    #endregion

    #region Unity Callbacks
    void Awake()
    {
        _hud = HUD.Instance;
        _atlasLoader = GetComponent<AtlasLoader>();
        _atlasLoader.LoadAssetsForScreen();
        levelSelectedEventArgs = new LevelSelectedEventArgs();
    }
    #endregion
    #region event handlers
    private void OnLevelSelected(LevelSelectedEventArgs args)
    {

        // With no subscribers, the selection raises nothing.
        if (LevelSelected != null)
        {
            LevelSelected(this, args);

        }
    }


    private void OnBackSelected(EventArgs args)
    {
        if (BackSelected != null)
        {
            BackSelected(this, args);
        }
    }
    #endregion
}
