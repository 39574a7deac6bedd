/*
 * Sets this fellow's interest events to the user fellow's attack, idle and move events.
 */
namespace SydaTia.Game
{
    public class UserFellow : FellowBase
    {
        protected override void SetInterestEvent()
        {
            m_InteresetEvents = new int[] { (int)EventID.OnUserFellowAtk, (int)EventID.OnUserFellowIdle, (int)EventID.OnUserFellowMove };
        }
    }
}
