// Stand-in for Unity IAP's StandardPurchasingModule and IPurchasingModule (the platform store chooser).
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
	/// <summary>Picks the platform's store: the App Store on iOS/macOS players, Google Play otherwise (the game runs as Android).</summary>
	public partial class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		/// <summary>The store this module sells through on this platform.</summary>
		internal string storeName
		{
			get
			{
				RuntimePlatform p = Application.platform;
				return p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.OSXPlayer ? AppleAppStore.Name : GooglePlay.Name;
			}
		}

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule();
			return instance;
		}
	}
}
