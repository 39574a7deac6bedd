/*
 * Behavioral data consent, with Unknown at -1 kept apart from an explicit no at 0.
 */
namespace ChartboostSDK
{
	public enum CBPIDataUseConsent
	{
		Unknown = -1,
		NoBehavioral = 0,
		YesBehavioral = 1
	}
}
