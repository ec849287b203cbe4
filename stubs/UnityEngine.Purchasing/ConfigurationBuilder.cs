// Stand-in for Unity IAP's ConfigurationBuilder (the list of products to ask the store for).
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	/// <summary>Collects the product definitions handed to UnityPurchasing.Initialize. Each product's store-specific id is the one given for Google Play, else its id.</summary>
	public partial class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = storeIDs == null ? id : storeIDs.SpecificIDForStore("GooglePlay", id);
			definitions.RemoveAll(d => d.id == id);
			definitions.Add(new ProductDefinition(id, specific));
			return this;
		}
	}
}
