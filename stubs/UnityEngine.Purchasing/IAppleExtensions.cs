// Stand-in for Unity IAP's IAppleExtensions (the App Store cannot be reached here).
using System;

namespace UnityEngine.Purchasing
{
	/// <summary>App Store extras. RestoreTransactions answers through the callback whether anything was restored.</summary>
	public partial interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}
}
