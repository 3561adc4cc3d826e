using UnityEngine;
/// <summary>
/// Class to store details of a particular store item, such as cost and quantity.
/// </summary>
public class StoreItemDetails : MonoBehaviour {
	
	/// <summary>
	/// A reference to which store item this is.
	/// </summary>
	/// <seealso cref="StoreItemDetails"/>
	public StoreItem Item;
	
	/// <summary>
	/// The selected items cost.
	/// </summary>
	/// <seealso cref="StoreItemDetails"/>
	public int Cost;
	
	/// <summary>
	/// The items purchased quantity, most of the time one,
	/// but can range and get more as the player clicks on the + and - buttons.
	/// </summary>
	/// <seealso cref="StoreItemDetails"/>
	public int Quantity;
}
