// Stand-in for the device's store of payment status records: one JSON record kept per product.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Android
{
	public class InAppPaymentStatusDataAccessHelper
	{
		private static readonly Dictionary<string, string> _records = new Dictionary<string, string>();

		public void saveInAppPaymentStatus(string json) { _records[(string)JsonNode.Parse(json)["productIdentifier"]] = json; }

		public string getInAppPaymentStatus() { return "[" + string.Join(",", _records.Values) + "]"; }
	}
}
