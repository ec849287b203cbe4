// Stand-in for Unity IAP's UnityPurchasing (the entry point of the in-app purchase service).
namespace UnityEngine.Purchasing
{
	public static partial class UnityPurchasing
	{
		/// <summary>Asks the store for the builder's products; the listener hears OnInitialized (or OnInitializeFailed) on a later frame, as with Unity IAP.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			FakeStore.Initialize(listener, builder);
		}
	}
}
