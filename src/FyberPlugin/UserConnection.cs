/*
 * Connection kinds: wifi is 0 and three_g is 1; ToString returns these lowercase names as written.
 */
namespace FyberPlugin
{
	public enum UserConnection
	{
		wifi,
		three_g
	}
}
