/*
 * Boss side of the battle: it slides to m_EndPos, runs timed hits and slides back to m_StartPos,
 * and each step answers through a callback that BossBattlePanel chains into turns. State changes
 * and hits go out as events for the fellows and the panel.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class BossRoot : RootBase
    {
        /// <summary>
        /// Calls back after m_AtkCount hits at m_AtkDuration each, e.g. 1 hit takes 0.5 s. Each
        /// OnBossAtkComplete makes the panel deduct one boss attack from the user's HP.
        /// </summary>
        public override void DoAtkProcess(System.Action callback)
        {
            // With no attacks, the callback runs at once and no events are sent.
            if (m_AtkCount <= 0)
            {
                callback.Invoke();
                return;
            }
            Log.i("Boss atk");
            TSingleton<EventSystem>.S.Send(EventID.OnBossFellowAtk, m_AtkCount);

            TMonoSingleton<Timer>.S.Post2Scale(v =>
            {
                callback.Invoke();
            }, m_AtkCount * m_AtkDuration, 1);

            TMonoSingleton<Timer>.S.Post2Scale(v =>
            {
                TSingleton<EventSystem>.S.Send(EventID.OnBossAtkComplete);
            }, m_AtkDuration, m_AtkCount);
        }

        /// <summary>
        /// HP is kept in BossBattlePanel, which handles damage through the hit events.
        /// </summary>
        public override void ApplyDamage(int damage)
        {
            //do nothing
        }

        public override void DoIdleProcess()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnBossFellowIdle);
        }

        public override void DoMoveToBattleProcess(System.Action callback)
        {
            // Only x moves, over 1 second, and the callback runs before the idle event.
            transform.DOLocalMoveX(m_EndPos.localPosition.x, 1)
                .OnComplete(() =>
            {
                callback.Invoke();
                DoIdleProcess();
            });
            // The move event is sent as the slide starts, not when it ends.
            TSingleton<EventSystem>.S.Send(EventID.OnBossFellowMove);
        }

        public override void DoMoveToIdleProcess(System.Action callback)
        {
            transform.DOLocalMoveX(m_StartPos.localPosition.x, 1)
                .OnComplete(() =>
                {
                    callback.Invoke();
                });
            TSingleton<EventSystem>.S.Send(EventID.OnBossFellowMove);
        }
    }
}
