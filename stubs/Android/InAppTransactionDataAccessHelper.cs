// Stand-in for the device's store of in-app transactions: every JSON record given is kept, in order.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Android
{
	public class InAppTransactionDataAccessHelper
	{
		private static readonly List<string> _records = new List<string>();

		public void saveInAppTransaction(string json) { _records.Add(json); }

		public string getAllInAppTransactions() { return "[" + string.Join(",", _records) + "]"; }

		public bool transactionExistsInDb(string orderIdentifier) { return _records.Exists(json => (string)JsonNode.Parse(json)["orderIdentifier"] == orderIdentifier); }
	}
}
