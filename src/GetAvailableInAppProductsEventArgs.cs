/*
 * Hands handlers the result of a product list request: the products found and the call's status.
 */
using System;

public delegate void GetAvailableInAppProductsCompletedEventHandler(object sender, GetAvailableInAppProductsEventArgs args);

public class GetAvailableInAppProductsEventArgs : EventArgs
{
	public InAppProduct[] InAppProducts { get; set; }
	public InAppPurchaseCallStatus Result { get; set; }
}
