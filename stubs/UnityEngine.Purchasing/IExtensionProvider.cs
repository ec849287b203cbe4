// Stand-in for Unity IAP's IExtensionProvider and IStoreExtension (the in-app purchase service cannot run here).
namespace UnityEngine.Purchasing
{
	/// <summary>A store-specific extension (IAppleExtensions...).</summary>
	public partial interface IStoreExtension
	{
	}

	/// <summary>Given to IStoreListener.OnInitialized: the store-specific extensions.</summary>
	public partial interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}
}
