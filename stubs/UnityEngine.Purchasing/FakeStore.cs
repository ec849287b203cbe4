// Stand-in for the store behind Unity IAP (Google Play billing): a billing service that answers unpaid.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// The store. Initialize answers after InitializeSeconds with every product the builder added
	/// (OnInitializeFailed(NoProductsAvailable) when there are none). InitiatePurchase answers, after
	/// PurchaseAnswerSeconds, OnPurchaseFailed(product, PaymentDeclined): nobody pays here. A purchase
	/// that is still open makes a new one fail at once with ExistingPurchasePending.
	/// CompletePurchase is for tests only: nothing in the game or play/ may call it.
	/// </summary>
	public static partial class FakeStore
	{
		const float InitializeSeconds = 0.5f;
		const float PurchaseAnswerSeconds = 1f;

		static Session current;

		/// <summary>
		/// TEST ONLY (never called by the game or play/): the test pays for productId (an open purchase of
		/// it is closed: its decline will not come); ProcessPurchase gets a new transaction at once.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchase(string productId)
		{
			Product product = current.products.WithID(productId);
			if (current.open == product)
				current.open = null;
			product.transactionID = "GPA." + Guid.NewGuid().ToString("N").ToUpperInvariant();
			Debug.Log("UnityIAP: purchase of " + product.definition.id + " paid by a test, transaction " + product.transactionID);
			PurchaseProcessingResult result = current.listener.ProcessPurchase(new PurchaseEventArgs(product));
			Debug.Log("UnityIAP: ProcessPurchase " + product.definition.id + " -> " + result);
			return result;
		}

		internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var session = new Session(listener, builder.definitions.ToArray());
			current = session;
			Debug.Log("UnityIAP: initializing, " + session.definitions.Length + " products requested");
			Later.Get().After(InitializeSeconds, session.Answer);
		}

		sealed class Session : IStoreController, IExtensionProvider
		{
			internal readonly IStoreListener listener;
			internal readonly ProductDefinition[] definitions;
			internal ProductCollection products;
			internal Product open;

			internal Session(IStoreListener listener, ProductDefinition[] definitions)
			{
				this.listener = listener;
				this.definitions = definitions;
			}

			internal void Answer()
			{
				if (definitions.Length == 0)
				{
					Debug.Log("UnityIAP: initialize failed: " + InitializationFailureReason.NoProductsAvailable);
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				products = new ProductCollection(definitions.Select(d => new Product(d)));
				Debug.Log("UnityIAP: initialized with " + definitions.Length + " products");
				listener.OnInitialized(this, this);
			}

			ProductCollection IStoreController.products
			{
				get { return products; }
			}

			public void InitiatePurchase(Product product)
			{
				string id = product.definition.id;
				if (open != null)
				{
					Debug.Log("UnityIAP: purchase of " + id + " failed: " + PurchaseFailureReason.ExistingPurchasePending);
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
					return;
				}
				open = product;
				Debug.Log("UnityIAP: purchase started " + id + " (" + product.definition.storeSpecificId + ")");
				Later.Get().After(PurchaseAnswerSeconds, () => {
					if (open != product)
						return;
					open = null;
					Debug.Log("UnityIAP: purchase of " + id + " failed: " + PurchaseFailureReason.PaymentDeclined + " (unpaid)");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				});
			}

			/// <summary>Google Play offers none of the extensions the game asks for (Apple's).</summary>
			public T GetExtension<T>() where T : IStoreExtension
			{
				return default(T);
			}
		}
	}
}
