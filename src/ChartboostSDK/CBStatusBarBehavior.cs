/*
 * Status bar handling modes numbered implicitly 0 to 2: Ignore, RespectButtons, Respect.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
