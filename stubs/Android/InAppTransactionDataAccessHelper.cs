// Stand-in for the device's store of in-app transactions: one JSON record kept per order identifier.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Android
{
	public class InAppTransactionDataAccessHelper
	{
		private static readonly Dictionary<string, string> _records = new Dictionary<string, string>();

		public void saveInAppTransaction(string json) { _records[(string)JsonNode.Parse(json)["orderIdentifier"]] = json; }

		public string getAllInAppTransactions() { return "[" + string.Join(",", _records.Values) + "]"; }

		public bool transactionExistsInDb(string orderIdentifier) { return _records.ContainsKey(orderIdentifier); }
	}
}
