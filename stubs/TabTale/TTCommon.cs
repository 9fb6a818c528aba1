// Stand-in for the TabTale ad SDK (TTCommon): interstitial ads, which show nothing.
public class TTCommon
{
	public static TTCommon Instance { get; } = new TTCommon();

	/// <summary>Would show a full-screen ad for the placement; ads are not rebuilt.</summary>
	public void ShowInterstitial(string placement) { }
}
