// Stand-in for Unity IAP's IStoreListener (the in-app purchase service cannot run here).
namespace UnityEngine.Purchasing
{
	/// <summary>The game's side of the store: told when the store is ready, and of each purchase's end.</summary>
	public partial interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}
}
