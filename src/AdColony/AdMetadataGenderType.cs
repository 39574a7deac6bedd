/*
 * Gender codes for ad metadata: Unknown 0, Male 1, Female 2.
 */
namespace AdColony
{
	public enum AdMetadataGenderType
	{
		Unknown = 0,
		Male = 1,
		Female = 2
	}
}
