using UnityEngine;

/// <summary>
/// Class for displaying store, which handles logic for buying products from store.
/// </summary>
public class Store : MonoBehaviour
{
	/// <summary>
	/// Helper class for buying items from AppStore using in app purchase.
	/// </summary>
	private InAppPurchaseHelper iapManager;
	
	/// <summary>
	/// The product ID defined in iTunesConnect and to be referenced by the plugin.
	/// </summary>
		const string kAppStoreItemID = "com.obtevia.roguerats.coins.2K";
	
	
	/// <summary>
	/// The game object that will be toggled on/off in order to enable/disable UI elements of the store.
	/// </summary>
	public GameObject UIGroup;
	
	
	/// <summary>
	/// Determines whether this instance can make payments. True if the app can access the appstore.
	/// </summary>
	/// <returns>True if can make payments, false otherwise.</returns>
	private bool _canMakePayments = false;
	
	/// <summary>
	/// The current scroll offset for the store. This should always be 0.
	/// </summary>
	private float _currentScrollOffset = 0f;
	
	
	/// <summary>
	/// The scroll view and panel that hold the store items.
	/// </summary>
	public UIScrollView StoreScroll;
	public UIPanel	ScrollPanel;
	
	/// <summary>
	/// The next button.
	/// </summary>
	public UIButton NextButton;
	
	/// <summary>
	/// The previous button.
	/// </summary>
	public UIButton PreviousButton;
	
	
	/// <summary>
	/// The back to game button.
	/// </summary>
	public UIButton BackToGameButton;
	
	/// <summary>
	/// The app store buy button. For purchasing real life currency in the game.
	/// </summary>
	public UIButton appStoreBuyButton;
	
	/// <summary>
	/// The currency collected label.
	/// </summary>
	public UILabel CurrencyCollected;
	
	/// <summary>
	/// The label that displays the region price in the buy button for the app store.
	/// </summary>
	public UILabel appStoreBuyLabel;
	
	/// <summary>
	/// The background sprite.
	/// </summary>
	public UISprite StoreBackground;
	
	/// <summary>
	/// The app store product.
	/// </summary>
	public UISprite appStoreProduct;
	
	/// <summary>
	/// The message that will pop up when an item is purchased.
	/// </summary>
	public MessageBox StoreMessage;
	
	public EventDelegate PurchaseSuccess;
	
	/// <summary>
	/// All the purchaseable store items that are listed in the store.
	/// </summary>
	/// <returns>The all store items.</returns>
	/// <seealso cref="StoreItems"/>
	public StoreItemStatus[] StoreItems;
	
		
	// Use this for initialization
	void Start ()
	{
		// Requires an InAppPurchaseHelper in the scene; without one the cast yields null and the
		// handler registrations below throw.
		iapManager = (InAppPurchaseHelper)FindObjectOfType(typeof(InAppPurchaseHelper));
		iapManager.AddCanMakePaymentsCompletedEventHandler(InAppPurchaseHelper_CanMakePaymentsCompleted);
		iapManager.AddGetAvailableInAppProductsCompletedEventHandler(InAppPurchaseHelper_GetAvailableInAppProductsCompleted);
		iapManager.AddInAppProductTransactionCompletedEventHandler(InAppPurchaseHelper_InAppProductTransactionCompleted);
		iapManager.AddInAppProductConsumeFinishedEventHandler(InAppPurchaseHelper_InAppProductConsumeFinished);
	}
	
	
	/// <summary>
	/// Detaches exactly the handlers added in Start, so the helper no longer calls back into a
	/// destroyed store.
	/// </summary>
	void OnDestroy() {
        iapManager.RemoveCanMakePaymentsCompletedEventHandler(InAppPurchaseHelper_CanMakePaymentsCompleted);
        iapManager.RemoveGetAvailableInAppProductsCompletedEventHandler(InAppPurchaseHelper_GetAvailableInAppProductsCompleted);
		iapManager.RemoveInAppProductTransactionCompletedEventHandler(InAppPurchaseHelper_InAppProductTransactionCompleted);
        iapManager.RemoveInAppProductConsumeFinishedEventHandler(InAppPurchaseHelper_InAppProductConsumeFinished);
    }
	
	
	protected void InAppPurchaseHelper_CanMakePaymentsCompleted(object sender, CanMakePaymentEventArgs args) {
		// Only the exact, case-sensitive string "true" requests the product list; any other value
		// sends no request and leaves the button as Show set it.
		if (string.Compare(args.CanMakePayments, "true") == 0) {
			iapManager.GetAvailableInAppProducts();
		}
	}
	
	
	protected void InAppPurchaseHelper_GetAvailableInAppProductsCompleted(object sender, GetAvailableInAppProductsEventArgs args) {
	    if (args.Result == InAppPurchaseCallStatus.Success) {
			// Once set, later calls to Show skip the payment check and go straight to ReadyToBuy.
			_canMakePayments = true;
			
			ResetAppStoreButton(AppStoreState.ReadyToBuy);
	    }
	    else {
			_canMakePayments = false;
			
			ResetAppStoreButton(AppStoreState.Disabled);
			StoreMessage.Show("Store", "App store products not available.", MessageDialogType.Ok, false);
	    }
	}
	
	
	protected void InAppPurchaseHelper_InAppProductConsumeFinished(object sender, InAppProductConsumeFinishedEventArgs args) {
		ResetAppStoreButton(AppStoreState.ReadyToBuy);
	}
	
	
	/// <summary>
	/// The button is only reset here on failure; after a success it stays in Buying until the
	/// consume-finished handler sets ReadyToBuy.
	/// </summary>
	protected void InAppPurchaseHelper_InAppProductTransactionCompleted(object sender, InAppTransactionEventArgs args) {
		if (args.Success) {
			// Adds a fixed 2000 to the balance and saves immediately, whatever the product details
			// say.
			GameData.CommonData.CurrencyBalance += 2000;
			GameData.CommonData.SaveToPlayerPref();
		}
		else {
			ResetAppStoreButton(AppStoreState.ReadyToBuy);
		}
		
		CurrencyCollected.text = GameData.CommonData.CurrencyBalance.ToString();
	}
	
	
	/// <summary>
	/// Call when the back button is pressed on the UP screen.
	/// Hides itself.
	/// </summary>
	public void BackToMenuButton_Click()
	{
		// Paired with the subscription in Show, so repeated Show/Hide cycles never attach this
		// handler twice.
		StoreMessage.DialogDismissed -= MessageBox_Dismissed;
		Hide();
	}
	
	
	public void NextButton_Click()
	{
		// Each page is 1200 wide and the offset is capped at 6000, so five Next clicks (0, 1200,
		// ... 6000) reach the last of six pages. The equality checks rely on the offset landing
		// exactly on multiples of 1200.
		if(Mathf.Abs(ScrollPanel.clipOffset.x) < 6000)
		{
			StoreScroll.MoveRelative(new Vector3(1200.0f, 0.0f, 0.0f));
			ResetTotalCostAndQuantity();
			
			// Tracks the opposite of the moves made; after three Next clicks it is -3600, and Hide
			// moves by that amount to return to the first page.
			_currentScrollOffset -= 1200f;
		}
		
		if (Mathf.Abs(ScrollPanel.clipOffset.x) == 6000) {
			PreviousButton.enabled = true;
			PreviousButton.SetState(UIButtonColor.State.Normal, true);
			
			NextButton.enabled = false;
			NextButton.SetState(UIButtonColor.State.Disabled, true);
		}
		else
		{
			PreviousButton.enabled = true;
			PreviousButton.SetState(UIButtonColor.State.Normal, true);
			
			NextButton.enabled = true;
			NextButton.SetState(UIButtonColor.State.Normal, true);
		}
	}
	
	public void BackButton_Click()
	{
		if (Mathf.Abs(ScrollPanel.clipOffset.x) > 0)
		{
			StoreScroll.MoveRelative(new Vector3(-1200.0f, 0.0f, 0.0f));
			_currentScrollOffset += 1200f;
		}
		
		// Runs even when already on the first page, so quantities and totals are always reset on a
		// Back press.
		ResetTotalCostAndQuantity();
		
		if (Mathf.Abs(ScrollPanel.clipOffset.x) == 0) {
			PreviousButton.enabled = false;
			PreviousButton.SetState(UIButtonColor.State.Disabled, true);
			
			NextButton.enabled = true;
			NextButton.SetState(UIButtonColor.State.Normal, true);
		}
		else
		{
			PreviousButton.enabled = true;
			PreviousButton.SetState(UIButtonColor.State.Normal, true);
			
			NextButton.enabled = true;
			NextButton.SetState(UIButtonColor.State.Normal, true);
		}
	}
	
	
	
	/// <summary>
	/// Handles all store purchase. Checks the StoreItemDetails.Item field to know which item from the store
	/// was purchased and adds that item accordingly, and deducts the in-game currency. If the player has not
	/// enough currency, shows a message instead.
	/// </summary>
	/// <param name="selectedStoreItem">Selected store item.</param>
	/// <seealso cref="StoreItemDetails"/>
	public void StoreBuyButton_Click(StoreItemDetails selectedStoreItem)
	{
		StoreItemDetails storeItemDetails = selectedStoreItem;
		// A quantity of zero or less does nothing and shows no message.
		if (storeItemDetails.Quantity > 0)
		{
			// The full line total is required, e.g. cost 150 with quantity 3 needs a balance of at
			// least 450.
			if (GameData.CommonData.CurrencyBalance >= (storeItemDetails.Cost * storeItemDetails.Quantity))	
			{	
				// Navigation and item buttons stay disabled until the dialog is dismissed;
				// MessageBox_Dismissed re-enables them.
				NextButton.enabled = false;
				PreviousButton.enabled = false;
				BackToGameButton.enabled = false;
				DisableStoreItemButtons();
				
				StoreMessage.Show("Store", "Purchase Successful!", MessageDialogType.Ok, "Ok", false);
				
				GameData.CommonData.CurrencyBalance -= (storeItemDetails.Cost * storeItemDetails.Quantity);
				
				// Each new StoreItem value needs a case here and in
				// StoreItemStatus.UpdateInStockLabel.
				switch (storeItemDetails.Item)
				{
				case StoreItem.MP3: GameData.CommonData.MP3s += storeItemDetails.Quantity;
					break;
				case StoreItem.SpringTrap: GameData.CommonData.SpringTraps += storeItemDetails.Quantity;
					break;
				case StoreItem.GlueTrap: GameData.CommonData.GlueTraps += storeItemDetails.Quantity;
					break;
				case StoreItem.RMP: GameData.CommonData.RMPs += storeItemDetails.Quantity;
					break;
				case StoreItem.Crackers: GameData.CommonData.Crackers += storeItemDetails.Quantity;
					break;
				case StoreItem.Mine: GameData.CommonData.Mines += storeItemDetails.Quantity;
					break;
				default: Debug.Log("Error in selected weapontype in Store");
					break;
				}
				PurchaseSuccess.Execute();
			}
			else
			{
				NextButton.enabled = false;
				PreviousButton.enabled = false;
				BackToGameButton.enabled = false;
				DisableStoreItemButtons();
				StoreMessage.Show("Store", "Win or get more coins...", MessageDialogType.Ok, "Ok", false);
			}
		}
	}
	
	
	public void InAppBuyButton_Click()
	{
		PurchaseAppStoreItem();
	}
	
	
	/// <summary>
	/// Called when the message that pops up on store purchase is actually poped up, this function is called.
	/// The message shows information to the player that the purchase have been successful.
	/// Handles the OnClick event of the CONFIRM button from the message box.
	/// </summary>
	public void MessageBox_Dismissed (object sender, DialogDismissedEventArgs eventArgs)
	{
		object context = eventArgs.Context;
		
		// Requires a non-null context, since calling ToString on null throws. Only the app store
		// completion context leaves the controls as they are; every other context restores them.
		switch(context.ToString())
		{
		case "APPSTORE_TRANSACTION_COMPLETED":
			
			break;
		default: 
			
			ResetTotalCostAndQuantity();
	
			NextButton.enabled = true;
			PreviousButton.enabled = true;
			BackToGameButton.enabled = true;
			EnableStoreItemButtons();
			break;
		}
	}
	
	
	private void PurchaseAppStoreItem() {
		// The UI is locked before the reachability check; the offline branch sets ReadyToBuy
		// again.
		ResetAppStoreButton(AppStoreState.Buying);
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
	        // The in-progress record is saved before the purchase request is sent.
	        PersistenceManager.SaveInAppPaymentStatus(new InAppPaymentStatusData()
	        {
	            ProductIdentifier = kAppStoreItemID,
	            PaymentInProgress = true
	        });
			
			iapManager.PurchaseProductPack(kAppStoreItemID);
		}
		else
		{
			StoreMessage.Show("Store", "Internet connection not found.", MessageDialogType.Ok, "INTERNET_NOT_CONFIGURED");
			ResetAppStoreButton(AppStoreState.ReadyToBuy);
		}
	}
	
	
	private void ResetTotalCostAndQuantity()
	{
		for(int i = 0; i < StoreItems.Length; i++)
		{
			StoreItems[i].ResetStats();
		}
		
		CurrencyCollected.text = GameData.CommonData.CurrencyBalance.ToString();
	}
	
	
	/// <summary>
	/// Loading and Disabled change only the app store button. ReadyToBuy and Buying also toggle the
	/// navigation colliders and the item buttons. The coin purchase flow disables the buttons
	/// through enabled instead, so the two locks are independent.
	/// </summary>
	private void ResetAppStoreButton(AppStoreState buttonState)
	{
		switch (buttonState) {
		case AppStoreState.Loading:
			appStoreBuyLabel.text = "Loading...";
			appStoreProduct.spriteName = "buy_more_disabled";
			appStoreBuyButton.normalSprite = "buttonbg_small";
			appStoreBuyButton.gameObject.collider.enabled = false;
			break;
		case AppStoreState.ReadyToBuy:
			appStoreBuyLabel.text = "Buy";
			appStoreProduct.spriteName = "buy_more";
			appStoreBuyButton.normalSprite = "buttonbg_small_black";
			appStoreBuyButton.gameObject.collider.enabled = true;
			
			NextButton.gameObject.collider.enabled = true;
			PreviousButton.gameObject.collider.enabled = true;
			BackToGameButton.gameObject.collider.enabled = true;
			EnableStoreItemButtons();
			break;
		case AppStoreState.Buying:
			appStoreBuyLabel.text = "Buying...";
			appStoreProduct.spriteName = "buy_more_disabled";
			appStoreBuyButton.normalSprite = "buttonbg_small";
			appStoreBuyButton.gameObject.collider.enabled = false;
			
			NextButton.gameObject.collider.enabled = false;
			PreviousButton.gameObject.collider.enabled = false;
			BackToGameButton.gameObject.collider.enabled = false;
			DisableStoreItemButtons();
			break;
		case AppStoreState.Disabled:
			appStoreBuyLabel.text = "Buy";
			appStoreProduct.spriteName = "buy_more_disabled";
			appStoreBuyButton.normalSprite = "buttonbg_small";
			appStoreBuyButton.gameObject.collider.enabled = false;
			break;
		default:
			break;
		}
	}
	
	
	private void DisableStoreItemButtons()
	{
		for(int i = 0; i < StoreItems.Length; i++)
		{
			StoreItems[i].DisableButtons();
		}
	}
	
	
	private void EnableStoreItemButtons()
	{
		for(int i = 0; i < StoreItems.Length; i++)
		{
			StoreItems[i].EnableButtons();
		}
	}
	
	
	/// <summary>
	/// Called when this instance is instantiated through ReviveScreen.
	/// Method shows the UIElements..
	/// </summary>
	/// <seealso cref="ReviveScreen"/>
	public void Show()
	{	
		AtlasLoader atlasLoader = (AtlasLoader)GetComponent(typeof(AtlasLoader));
		
		// The AtlasLoader is optional; without one, Show continues without loading assets.
		if (atlasLoader != null)
		{
			atlasLoader.LoadAssetsForScreen();
		}
		StoreScroll.gameObject.SetActive(true);
		CurrencyCollected.text = GameData.CommonData.CurrencyBalance.ToString();
		UIGroup.SetActive(true);
		StoreMessage.DialogDismissed += MessageBox_Dismissed;
		// Only an offset of exactly 0 disables Previous; Next is left as it is.
		if (ScrollPanel.clipOffset.x == 0)
		{
			PreviousButton.enabled = false;
			PreviousButton.SetState(UIButtonColor.State.Disabled, true);
		}
		
		// Until the product list has loaded successfully, every Show asks again whether payments
		// can be made.
		if (!_canMakePayments) {
			ResetAppStoreButton(AppStoreState.Loading);
			iapManager.CanMakeInAppPayments();
		}
		else {
			ResetAppStoreButton(AppStoreState.ReadyToBuy);	
		}
	}
	
	/// <summary>
	/// Called from BackToMenuButton_Click(). Removes all ui elements in this screen;
	/// </summary>
	public void Hide()
	{
		StoreScroll.gameObject.SetActive(false);
		
		// Returns the scroll to the first page so the next Show starts there; Show then disables
		// Previous because the offset is 0.
		if(Mathf.Abs(ScrollPanel.clipOffset.x) != 0)
		{
			StoreScroll.MoveRelative(new Vector3(_currentScrollOffset, 0.0f, 0.0f));
			_currentScrollOffset = 0;
			
			NextButton.enabled = true;
			NextButton.SetState(UIButtonColor.State.Normal, true);
			
			ResetTotalCostAndQuantity();
		}
		
		
		UIGroup.SetActive(false);
	}
}
