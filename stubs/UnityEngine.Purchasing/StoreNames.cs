// Stand-in for Unity IAP's store name constants AppleAppStore.Name and GooglePlay.Name.
namespace UnityEngine.Purchasing
{
	public partial class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public partial class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}
