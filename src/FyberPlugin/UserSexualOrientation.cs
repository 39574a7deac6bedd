/*
 * Orientation values where unknown comes last at 3, so it is not the default 0.
 */
namespace FyberPlugin
{
	public enum UserSexualOrientation
	{
		straight,
		bisexual,
		gay,
		unknown
	}
}
