/// <summary>
/// Offer wall setup: unit id, user id, alert texts and a category.
/// </summary>
public struct MTGOfferWallInfo {
	public string adUnitId;
	public string userId;
	public MTGOfferWallAlertTips alertTips;
	public MTGAdCategory adCategory;
}
