/// <summary>
/// Pairs an ad unit id with an ad category.
/// </summary>
public struct MTGInterstitialInfo {
	public string adUnitId;
	public MTGAdCategory adCategory;
}
