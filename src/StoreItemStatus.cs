using UnityEngine;

/// <summary>
/// Handles the quantity, cost and buttons of a single item listed in the store.
/// </summary>
public class StoreItemStatus : MonoBehaviour {
	
	/// <summary>
	/// Item status which stores last known status of the store item
	/// </summary>
	public StoreItemDetails ItemStatus;
	
	
	/// <summary>
	/// Everything required for plus, minus and buy button actions.
	/// </summary>
	public UIButton PlusButton;
	public UIButton MinusButton;
	public UIButton BuyButton;
	public UILabel InStockLabel;
	public UILabel QuantityLabel;
	public UILabel TotalCostLabel;
	public UILabel ItemCost;
	
	/// <summary>
	/// The quantity of items that is requested for the purchase.
	/// </summary>
	private int _requiredQuantity = 0;
	
	/// <summary>
	/// The total cost.
	/// </summary>
	private int _totalCost = 0;
	
	
	
	void Start()
	{
		ResetStats();
	}
	
	
	/// <summary>
	/// Quantity returns to 1 and the stock label is refreshed from GameData.
	/// </summary>
	public void ResetStats()
	{
		UpdateInStockLabel();
		_requiredQuantity = 1;
		ItemStatus.Quantity = _requiredQuantity;
		QuantityLabel.text = "1";
		TotalCostLabel.text = ItemStatus.Cost.ToString();
		ItemCost.text = ItemStatus.Cost.ToString();
	}
	
	
	public void OnPlusButtonPressed()
	{
		// There is no upper limit; the total is only limited by int range.
		_requiredQuantity += 1;
		UpdateQuantity();
		UpdateTotalCost();
	}
	
	public void UpdateQuantity()
	{
		QuantityLabel.text = _requiredQuantity.ToString();
		// Store.StoreBuyButton_Click reads Quantity from ItemStatus, so it must be kept in step
		// with the label.
		ItemStatus.Quantity = _requiredQuantity;
	}
	
	public void UpdateTotalCost()
	{
		_totalCost = _requiredQuantity * ItemStatus.Cost;
		Debug.Log("Total Cost Is: " + _totalCost);
		TotalCostLabel.text = _totalCost.ToString();
	}
	
	
	public void OnMinusButtonPressed()
	{
		// Quantity never drops below 1.
		if (_requiredQuantity > 1)
		{
			 _requiredQuantity -= 1;
		}
		UpdateQuantity();
		UpdateTotalCost();
	}
	
	public void UpdateInStockLabel()
	{
		// Items without a case here leave the label unchanged.
		switch (ItemStatus.Item) {
		case StoreItem.MP3:
			InStockLabel.text = GameData.CommonData.MP3s.ToString();
			break;
		case StoreItem.Mine:
			InStockLabel.text = GameData.CommonData.Mines.ToString();
			break;
		case StoreItem.SpringTrap:
			InStockLabel.text = GameData.CommonData.SpringTraps.ToString();
			break;
		case StoreItem.GlueTrap:
			InStockLabel.text = GameData.CommonData.GlueTraps.ToString();
			break;
		case StoreItem.RMP:
			InStockLabel.text = GameData.CommonData.RMPs.ToString();
			break;
		case StoreItem.Crackers:
			InStockLabel.text = GameData.CommonData.Crackers.ToString();
			break;
		}
	}
	
	
	public void DisableButtons()
	{
		PlusButton.enabled = false;
		MinusButton.enabled = false;
		BuyButton.enabled = false;
	}
	
	
	public void EnableButtons()
	{
		PlusButton.enabled = true;
		MinusButton.enabled = true;
		BuyButton.enabled = true;
	}


}
