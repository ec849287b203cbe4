// Stand-in for Unity IAP's IDs (a product's ids per store).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>Store name to store-specific product id.</summary>
	public partial class IDs
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				byStore[store] = id;
		}

		internal string SpecificIDForStore(string store, string defaultValue)
		{
			return byStore.TryGetValue(store, out string id) ? id : defaultValue;
		}
	}
}
