/*
 * A fellow driven by the boss attack, idle and move events, in FellowBase's animation order.
 */
namespace SydaTia.Game
{
    public class BossFellow : FellowBase
    {
        protected override void SetInterestEvent()
        {
            m_InteresetEvents = new int[] { (int)EventID.OnBossFellowAtk, (int)EventID.OnBossFellowIdle, (int)EventID.OnBossFellowMove };
        }
    }
}
