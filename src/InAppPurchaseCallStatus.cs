/// <summary>
/// Progress of a call to the app store, ending in success, failure or time-out.
/// </summary>
public enum InAppPurchaseCallStatus
{
	NotStarted,
	InProgress,
	Success,
	Failed,
	TimedOut
}

public enum InAppPurchaseCallType
{
	GetAvailableInAppProducts
}
