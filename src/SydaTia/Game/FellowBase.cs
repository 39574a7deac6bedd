using System;
using Qarth;
using Spine.Unity;

namespace SydaTia.Game
{
    /// <summary>
    /// A fellow on the Fellow prefab's SkeletonGraphic. Its side's interest events come in the order
    /// attack, idle, move, and play that animation.
    /// </summary>
    public class FellowBase : EventObj
    {
        private static readonly string[] s_Animations = { "attack", "idle", "move" };

        private SkeletonGraphic m_SkeletonGraphic;
        private bool m_IsDead;
        private float m_DieTime = 1f;

        public void Init()
        {
            m_SkeletonGraphic = GetComponent<SkeletonGraphic>();
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
        }

        public void SetSkin(string skinName)
        {
            m_SkeletonGraphic.Skeleton.SetSkin(skinName);
        }

        /// <summary>
        /// Plays die, then removes the fellow.
        /// </summary>
        public void DoDieAnim()
        {
            m_IsDead = true;
            m_SkeletonGraphic.AnimationState.SetAnimation(0, "die", false);
            this.CallWithDelay(() => Destroy(gameObject), m_DieTime);
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            if (!m_IsDead)
            {
                m_SkeletonGraphic.AnimationState.SetAnimation(0, s_Animations[Array.IndexOf(m_InteresetEvents, eventId)], true);
            }
        }
    }
}
