/*
 * Carries a restore's outcome to handlers: whether it succeeded and the restored products'
 * identifiers.
 */
using System;

public delegate void AllPurchasesRestoredEventHandler(object sender, AllPurchasesRestoredEventArgs args);

public class AllPurchasesRestoredEventArgs : EventArgs
{
	public bool Success { get; set; }
	public string[] RestoredProducts { get; set; }
}
