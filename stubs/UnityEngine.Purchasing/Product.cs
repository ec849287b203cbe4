// Stand-in for Unity IAP's Product, ProductDefinition, ProductCollection and PurchaseEventArgs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public partial class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	/// <summary>A product as the store answered it. transactionID is set by a completed purchase.</summary>
	public partial class Product
	{
		public ProductDefinition definition { get; private set; }
		/// <summary>Every product the store knows can be bought.</summary>
		public bool availableToPurchase { get { return true; } }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public partial class ProductCollection
	{
		readonly List<Product> products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			this.products = products.ToList();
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
