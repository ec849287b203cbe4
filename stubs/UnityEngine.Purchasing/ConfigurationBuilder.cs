// Stand-in for Unity IAP's ConfigurationBuilder (the list of products to ask the store for).
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	/// <summary>Collects the product definitions handed to UnityPurchasing.Initialize. Each product's store-specific id is the one given for the module's store, else its id.</summary>
	public partial class ConfigurationBuilder
	{
		readonly string storeName;
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		ConfigurationBuilder(string storeName)
		{
			this.storeName = storeName;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			var standard = first as StandardPurchasingModule ?? StandardPurchasingModule.Instance();
			return new ConfigurationBuilder(standard.storeName);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = storeIDs == null ? id : storeIDs.SpecificIDForStore(storeName, id);
			definitions.RemoveAll(d => d.id == id);
			definitions.Add(new ProductDefinition(id, specific, type));
			return this;
		}
	}
}
