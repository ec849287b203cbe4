// Stand-in for Unity IAP's IStoreController (the in-app purchase service cannot run here).
namespace UnityEngine.Purchasing
{
	/// <summary>Given to IStoreListener.OnInitialized: the store's products, and purchases.</summary>
	public partial interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
}
