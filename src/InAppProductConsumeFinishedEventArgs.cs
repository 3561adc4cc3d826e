/*
 * Tells handlers which product finished being consumed; the constructor sets its identifier, and
 * outside code can then only read it.
 */
using System;

public delegate void InAppProductConsumeFinishedEventHandler(object sender, InAppProductConsumeFinishedEventArgs args);

public class InAppProductConsumeFinishedEventArgs : EventArgs
{
	public InAppProductConsumeFinishedEventArgs(string productIdentifier)
	{
		ProductIdentifier = productIdentifier;
	}

	public string ProductIdentifier { get; private set; }
}
