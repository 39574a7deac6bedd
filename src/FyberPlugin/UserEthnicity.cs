/*
 * Ethnicity values named in lowercase, from asian at 0 through other at 8.
 */
namespace FyberPlugin
{
	public enum UserEthnicity
	{
		asian,
		black,
		hispanic,
		indian,
		middle_eastern,
		native_american,
		pacific_islander,
		white,
		other
	}
}
