/*
 * Gender values in lowercase: male 0, female 1, other 2.
 */
namespace FyberPlugin
{
	public enum UserGender
	{
		male,
		female,
		other
	}
}
