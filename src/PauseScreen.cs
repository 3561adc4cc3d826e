/*
 * Runs the pause menu. Show opens the panel and the HUD background, and clears a flag that lets
 * only one menu button act until it is cleared again. Abort and Restart subscribe to
 * MessageBox.DialogDismissed and open a Yes/No dialog with a context string. The dismiss handler
 * unsubscribes, then uses that context to ask GameLevelManager to restart or quit.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : MonoBehaviour {

	public GameObject PauseMenuPanel;
	public MessageBox MessageBox;

	private GameLevelManager _gameLevelManager;
	private HUD _hud;
	private bool btnSelected;
	private static PauseScreen _instance;

	/// <summary>
	/// On first access, finds a PauseScreen in the scene and caches it.
	/// </summary>
	public static PauseScreen Instance{
		get {
			if( _instance == null ){
				_instance = FindObjectOfType<PauseScreen>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_gameLevelManager = GameLevelManager.Instance;
		_hud = HUD.Instance;
	}

	// Use this for initialization
	void Start () {
	
	}

	public void Show()
	{
		// Unlocks the buttons each time the menu opens.
		btnSelected = false;
		PauseMenuPanel.SetActive (true);
		_hud.ShowBg ();
	}

	public void Hide()
	{
		PauseMenuPanel.SetActive (false);
		_hud.HideBg ();
	}
	
	void OnDestroy () {
	}

	IEnumerator _show()
	{
		PauseMenuPanel.SetActive (true);
		yield return new WaitForSeconds (0f);
		_hud.ShowBg ();
	}

	IEnumerator _hide()
	{
		yield return new WaitForSeconds (0f);
		PauseMenuPanel.SetActive (false);
		_hud.HideBg ();
	}

	//Events
	public void ResumeButton_Click(){
		// Once any of the three buttons has acted, further clicks are ignored until Show or a No
		// answer clears the flag.
		if (btnSelected == true) {
			return;
		} else {
			btnSelected = true;
		}
		_gameLevelManager.ResumeSelected();
	}
	
	public void AbortButton_Click(){
		if (btnSelected == true) {
			return;
		} else {
			btnSelected = true;
		}
		MessageBox.DialogDismissed += MessageDialogController_DialogDismissed;
		MessageBox.Show ("Restart", "Do you want to abort ?", MessageDialogType.YesNo, "Abort");
	}

	public void RestartButton_Click(){
		if (btnSelected == true) {
			return;
		} else {
			btnSelected = true;
		}
		PauseMenuPanel.SetActive (false);
		MessageBox.DialogDismissed += MessageDialogController_DialogDismissed;
		MessageBox.Show ("Restart", "Do you want to restart ?", MessageDialogType.YesNo, "Restart");
	}

	public void QuitApp(){
		Application.Quit ();
	}

	public void GoToMainMenu(){
		Application.LoadLevel ((int)Scene.HousePanning);
	}

	void MessageDialogController_DialogDismissed (object sender, DialogDismissedEventArgs e)
	{
		// Unsubscribing first keeps one handler attached per dialog, since every Abort or Restart
		// click subscribes again.
		MessageBox.DialogDismissed -= MessageDialogController_DialogDismissed;

		switch (e.DialogResult) {
			
		case DialogResult.Yes:
			// The last argument given to MessageBox.Show comes back here as the context that picks
			// the action.
			if (e.Context == "Restart") {
				_gameLevelManager.RestartSelected ();
			}else if(e.Context == "Abort"){
				_gameLevelManager.QuitSelected ();
			}
			break;
		case DialogResult.Ok:
			break;
		case DialogResult.No:
			// Restart hid the panel, so No shows it again and unlocks the buttons.
			btnSelected = false;
			PauseMenuPanel.SetActive (true);
			if (e.Context == "Restart") {
			}else if(e.Context == "Abort"){
			}
			break;
		case DialogResult.Cancel:
			break;
		}
	}
}
