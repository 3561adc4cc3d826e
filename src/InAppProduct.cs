/// <summary>
/// A product the app store sells, as the game keeps it.
/// </summary>
public class InAppProduct
{
	public string ProductIdentifier;
	public string LocalizedTitle;
	public string LocalizedDescription;
	public string PriceLocale;
	public float Price;
}

/// <summary>
/// A product as the store's product list JSON gives it.
/// </summary>
public class InAppProductData
{
	public string ProductIdentifier;
	public string LocalizedTitle;
	public string LocalizedDescription;
	public string PriceLocale;
	public double Price;
}

/// <summary>
/// The store's answer to a product list request.
/// </summary>
public class InAppProductListJson
{
	public bool IsSuccess;
	public InAppProductData[] AvailableProducts;
}

/// <summary>
/// The store's answer to a restore request: the identifiers of the products restored.
/// </summary>
public class InAppRestoredProductsJson
{
	public bool IsSuccess;
	public string[] RestoredProducts;
}
