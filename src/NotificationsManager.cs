/*
 * Shows one timed notification panel at a time. It displays either a bonus, with its title, a coin
 * count and coin or weapon icons when the bonus contains them, or a plain heading and description.
 * IsDisplaying gates both Show overloads, so a Show call made while a notice is up is dropped
 * rather than queued. Each accepted Show starts a coroutine that hides the panel and clears the
 * icons and flags after DisplayDuration seconds, and HideNotification does the same immediately.
 */
using UnityEngine;
using System.Collections;



public class NotificationsManager : MonoBehaviour {
	
	public GameObject NotificationScreen;
	public UILabel HeadingLabel;
	public UILabel DescriptionLabel;
	public UISprite CoinsSprite;
	public UISprite WeaponsSprite;
	public TweenScale ScaleAnim;

	/// <summary>
	/// This flag is set by an accepted Show and cleared only by the timed hide or by
	/// HideNotification.
	/// </summary>
	private bool IsDisplaying;
	private bool ShouldDisplayCoins;
	private bool ShouldDisplayWeapons;
	/// <summary>
	/// Because the field is public, a value set on the component in the Unity editor replaces the
	/// default of 3.
	/// </summary>
	public float DisplayDuration = 3f;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The text shows the coins argument, not Bonus.Coins. The icons follow the bonus fields: a
	/// bonus with Coins 0 and GlueTraps 2 shows only the weapon icon. Neither icon is hidden here,
	/// because each hide path has already turned both off.
	/// </summary>
	public void Show(BonusType Bonus, int coins) {
			if (!IsDisplaying) {
				IsDisplaying = true;
			HeadingLabel.text = Bonus.BonusTitle;
				DescriptionLabel.text = coins.ToString() + " coins!";
				
				if (Bonus.Coins > 0) {
				ShouldDisplayCoins = true;
					CoinsSprite.gameObject.SetActive(true);
				}
				if (Bonus.GlueTraps > 0 || Bonus.SpringTraps > 0 || Bonus.Mp3s > 0 || Bonus.RMPs > 0) {
				ShouldDisplayWeapons = true;
					WeaponsSprite.gameObject.SetActive(true);
				}
				
				
				NotificationScreen.gameObject.SetActive(true);
				StartCoroutine(HideNotificationScreen());
			}
	}

	/// <summary>
	/// This overload leaves both icons as the last hide left them, which is off, and it activates
	/// both labels explicitly.
	/// </summary>
	public void Show(string HeadingText, string DescriptionText) {
		if (!IsDisplaying) {
			IsDisplaying = true;
			ShouldDisplayCoins = false;
			ShouldDisplayWeapons = false;
			HeadingLabel.text = HeadingText;
			HeadingLabel.gameObject.SetActive(true);
			DescriptionLabel.text = DescriptionText;
			DescriptionLabel.gameObject.SetActive(true);
			Debug.Log("Activating Notification panel.....");
			NotificationScreen.SetActive(true);
			StartCoroutine(HideNotificationScreen());
		}
	}
	
	public void OnAnimationComplete() {

	}

	/// <summary>
	/// Closes the notice early and resets state, so a new Show is accepted; its pending auto-hide is
	/// stopped.
	/// </summary>
	public void HideNotification() {
		if (IsDisplaying) {
			StopAllCoroutines();
			CoinsSprite.gameObject.SetActive(false);
			WeaponsSprite.gameObject.SetActive(false);

			ShouldDisplayCoins = false;
			ShouldDisplayWeapons = false;
			NotificationScreen.SetActive(false);
			IsDisplaying = false;
		}
	}

	/// <summary>
	/// Auto-hides after DisplayDuration seconds (3 by default), unless HideNotification runs first.
	/// </summary>
	IEnumerator HideNotificationScreen() {
		yield return new WaitForSeconds(DisplayDuration);
		CoinsSprite.gameObject.SetActive(false);
		WeaponsSprite.gameObject.SetActive(false);

		ShouldDisplayCoins = false;
		ShouldDisplayWeapons = false;
		NotificationScreen.SetActive(false);
		IsDisplaying = false;
	}
}
