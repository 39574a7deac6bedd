/*
 * Ad orientation codes: portrait 0, landscape 1, and all 2.
 */
namespace AdColony
{
	public enum AdOrientationType
	{
		AdColonyOrientationPortrait = 0,
		AdColonyOrientationLandscape = 1,
		AdColonyOrientationAll = 2
	}
}
