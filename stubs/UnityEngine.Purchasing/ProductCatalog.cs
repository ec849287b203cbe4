// Stand-in for Unity IAP's ProductCatalog, ProductCatalogItem, LocalizedProductDescription, StoreID and Price (the product catalog, built here in code).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public partial class ProductCatalog
	{
		readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();

		public ICollection<ProductCatalogItem> allProducts
		{
			get { return products; }
		}
	}

	public partial class ProductCatalogItem
	{
		public string id;
		public ProductType type;
		public LocalizedProductDescription defaultDescription = new LocalizedProductDescription();
		public Price googlePrice = new Price();
		readonly List<StoreID> storeIDs = new List<StoreID>();

		public ICollection<StoreID> allStoreIDs
		{
			get { return storeIDs; }
		}
	}

	public partial class LocalizedProductDescription
	{
		public string Title { get; set; }
		public string Description { get; set; }
	}

	public partial class StoreID
	{
		public string store;
		public string id;

		public StoreID(string store, string id)
		{
			this.store = store;
			this.id = id;
		}
	}

	public partial class Price
	{
		public decimal value;
	}
}
