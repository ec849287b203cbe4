// Stand-in for Unity IAP's Product, ProductDefinition, ProductCollection and PurchaseEventArgs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public partial class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	/// <summary>A product as the store answered it. transactionID is set by a completed purchase.</summary>
	public partial class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition, bool availableToPurchase)
		{
			this.definition = definition;
			this.availableToPurchase = availableToPurchase;
		}
	}

	public partial class ProductCollection
	{
		readonly List<Product> products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			this.products = products.ToList();
		}

		public Product[] all
		{
			get { return products.ToArray(); }
		}

		/// <summary>The product with this id, else with this store-specific id, else null.</summary>
		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id) ?? products.FirstOrDefault(p => p.definition.storeSpecificId == id);
		}
	}

	public partial class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
