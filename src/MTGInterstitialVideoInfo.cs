/// <summary>
/// Holds a single ad unit id for interstitial video.
/// </summary>
public struct MTGInterstitialVideoInfo {
	public string adUnitId;
}
