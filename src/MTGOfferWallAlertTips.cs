/// <summary>
/// Three strings for an alert: two button titles and its content.
/// </summary>
public struct MTGOfferWallAlertTips {
	public string leftButtonTitle;
	public string rightButtonTitle;
	public string alertContent;
}
