// Stand-in for Unity IAP's enums ProductType, PurchaseProcessingResult, PurchaseFailureReason, InitializationFailureReason, FakeStoreUIMode.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		UserCancelled,
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	/// <summary>How Unity's editor fake store asks the user; the billing stand-in answers the same way in every mode.</summary>
	public enum FakeStoreUIMode
	{
		StandardUser
	}
}
