/*
 * Switches between a start panel and an error panel. After the error panel has shown for three
 * seconds, the start panel comes back.
 */
using UnityEngine;
using System.Collections;

public class TrapDescriptionPanel : MonoBehaviour {

	public GameObject TrapStartPannel;
	public GameObject TrapErrorPannel;

	public void Show () {
		gameObject.SetActive (true);
	}
	
	public void Hide () {
		gameObject.SetActive (false);
	}


	public void ShowStartPannel(){
		TrapStartPannel.SetActive (true);
		TrapErrorPannel.SetActive (false);
	}

	public void ShowErrorPannel(){
		TrapStartPannel.SetActive (false);
		TrapErrorPannel.SetActive (true);
		// Each new error restarts the full three-second wait.
		StopAllCoroutines ();
		StartCoroutine (TrapStartPannelActiveAgain ());
	}

	IEnumerator TrapStartPannelActiveAgain(){
		yield return new WaitForSeconds (3f);
		if (TrapErrorPannel.activeSelf) {
			TrapStartPannel.SetActive (true);
			TrapErrorPannel.SetActive (false);
		}
	}
}
