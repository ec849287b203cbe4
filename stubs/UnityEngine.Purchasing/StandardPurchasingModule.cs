// Stand-in for Unity IAP's StandardPurchasingModule and IPurchasingModule (the platform store chooser; the game runs as Android, so Google Play).
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	/// <summary>A source of stores, given to ConfigurationBuilder.Instance.</summary>
	public partial interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public partial class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}
}
