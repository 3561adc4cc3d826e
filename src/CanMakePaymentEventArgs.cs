using System;

public delegate void CanMakePaymentsCompletedEventHandler(object sender, CanMakePaymentEventArgs args);

public class CanMakePaymentEventArgs : EventArgs
{
	/// <summary>
	/// "true" when the device can pay in the app store.
	/// </summary>
	public string CanMakePayments { get; set; }
}
