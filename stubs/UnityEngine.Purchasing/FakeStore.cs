// Stand-in for the store behind Unity IAP (Google Play billing; the App Store for Apple extensions): a billing service that answers unpaid.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// The store. Initialize answers after InitializeSeconds with every product the builder added
	/// (OnInitializeFailed(NoProductsAvailable) when there are none). InitiatePurchase answers, after
	/// PurchaseAnswerSeconds, OnPurchaseFailed(product, PaymentDeclined): nobody pays here. A purchase
	/// that is still open makes a new one fail at once with ExistingPurchasePending; an unknown or
	/// unavailable product fails at once with ProductUnavailable. Apple's RestoreTransactions answers
	/// false (nothing was bought) after InitializeSeconds.
	/// CompletePurchase is for tests only: nothing in the game or play/ may call it.
	/// </summary>
	public static partial class FakeStore
	{
		public const float InitializeSeconds = 0.5f;
		public const float PurchaseAnswerSeconds = 1f;

		static Session current;

		/// <summary>The store's products once initialized, else null.</summary>
		public static ProductCollection Products
		{
			get { return current != null && current.initialized ? current.products : null; }
		}

		/// <summary>
		/// TEST ONLY (never called by the game or play/): the test pays for productId. Closes any open
		/// purchase of it (its decline will not come) and hands ProcessPurchase a new transaction at
		/// once; returns what the listener answered.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchase(string productId)
		{
			if (current == null || !current.initialized)
				throw new InvalidOperationException("FakeStore.CompletePurchase: the store is not initialized");
			Product product = current.products.WithID(productId);
			if (product == null)
				throw new ArgumentException("FakeStore.CompletePurchase: no product " + productId);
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
			IAPUtil.Get().After(InitializeSeconds, session.Answer);
		}

		sealed class Session : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal readonly IStoreListener listener;
			internal readonly ProductDefinition[] definitions;
			internal ProductCollection products;
			internal bool initialized;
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
				products = new ProductCollection(definitions.Select(d => new Product(d, true)));
				initialized = true;
				Debug.Log("UnityIAP: initialized with " + definitions.Length + " products");
				listener.OnInitialized(this, this);
			}

			ProductCollection IStoreController.products
			{
				get { return products; }
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null)
				{
					Debug.Log("UnityIAP: InitiatePurchase of a null product ignored");
					return;
				}
				string id = product.definition.id;
				if (open != null)
				{
					Debug.Log("UnityIAP: purchase of " + id + " failed: " + PurchaseFailureReason.ExistingPurchasePending);
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
					return;
				}
				Product known = products.WithID(id);
				if (known == null || !known.availableToPurchase)
				{
					Debug.Log("UnityIAP: purchase of " + id + " failed: " + PurchaseFailureReason.ProductUnavailable);
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				open = known;
				Debug.Log("UnityIAP: purchase started " + id + " (" + known.definition.storeSpecificId + ")");
				IAPUtil.Get().After(PurchaseAnswerSeconds, () => {
					if (open != known)
						return;
					open = null;
					Debug.Log("UnityIAP: purchase of " + id + " failed: " + PurchaseFailureReason.PaymentDeclined + " (unpaid)");
					listener.OnPurchaseFailed(known, PurchaseFailureReason.PaymentDeclined);
				});
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ext ? ext : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("UnityIAP: restoring transactions");
				IAPUtil.Get().After(InitializeSeconds, () => {
					Debug.Log("UnityIAP: restore finished: False (nothing bought)");
					callback(false);
				});
			}
		}
	}
}
