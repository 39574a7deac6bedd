/*
 * Two engagement placements for in-app purchase ads: end card 0, overlay 1.
 */
namespace AdColony
{
	public enum AdsIAPEngagementType
	{
		AdColonyIAPEngagementEndCard = 0,
		AdColonyIAPEngagementOverlay = 1
	}
}
