// Stand-in for MoPub Unity SDK's MoPubBase (the shared types of the ads SDK, which cannot run here).

/// <summary>Types shared by the platform classes (MoPubAndroid derives from it).</summary>
public partial class MoPubBase
{
	public enum AdPosition { BottomCenter }

	public partial class Consent
	{
		public enum Status { Unknown }
	}
}
