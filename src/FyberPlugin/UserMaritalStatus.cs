/*
 * Relationship status values from single at 0 up to engaged at 4.
 */
namespace FyberPlugin
{
	public enum UserMaritalStatus
	{
		single,
		relationship,
		married,
		divorced,
		engaged
	}
}
