/*
 * Base for the two battle sides, holding the start and end anchors, the per-turn attack count and
 * the hit length; every behaviour method here is an empty virtual that UserRoot and BossRoot
 * override.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class RootBase : MonoBehaviour, IBattleBehavior
    {
        [SerializeField]
        protected Transform m_StartPos;

        [SerializeField]
        protected Transform m_EndPos;

        protected int m_AtkCount;

        /// <summary>
        /// Set by BossBattlePanel before the battle; a value of zero or less makes DoBattleProcess
        /// skip this side's turn.
        /// </summary>
        public int atkCount
        {
            get
            {
                return m_AtkCount;
            }
            set
            {
                m_AtkCount = value;
            }
        }

        /// <summary>
        /// Seconds per hit, so a turn's attack lasts this times the attack count.
        /// </summary>
        protected float m_AtkDuration = 0.5f;


        public virtual void ApplyDamage(int damage)
        {
           
        }

        public virtual void DoAtkProcess(System.Action callback)
        {

        }

        public virtual void DoIdleProcess()
        {
            
        }

        public virtual void DoMoveToBattleProcess(System.Action callback)
        {
            
        }

        public virtual void DoMoveToIdleProcess(System.Action callback)
        {
            
        }
    }
}
