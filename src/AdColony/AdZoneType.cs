/*
 * Ad zone kinds numbered 0 to 2: interstitial, banner and native.
 */
namespace AdColony
{
	public enum AdZoneType
	{
		AdColonyZoneTypeInterstitial = 0,
		AdColonyZoneTypeBanner = 1,
		AdColonyZoneTypeNative = 2
	}
}
