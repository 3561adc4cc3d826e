/// <summary>
/// Handler for the helper's pending-transactions event, which nothing raises yet.
/// </summary>
public delegate void GetPendingTransactionsCompletedEventHandler(object sender, System.EventArgs args);
