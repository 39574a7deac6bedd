/*
 * User side of the battle, mirroring BossRoot: it slides to the end anchor, hits m_AtkCount times
 * and slides back, reporting each step through the callback that BossBattlePanel chains. Each
 * OnUserAtkComplete event makes the panel take the player's ATK off the boss HP.
 */
using DG.Tweening;
using Qarth;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class UserRoot : RootBase,IBattleBehavior
    {
        public override void DoAtkProcess(Action callback)
        {
            // With zero bullets, the callback runs at once and no attack events are sent.
            if (m_AtkCount <=0)
            {
                callback.Invoke();
                return;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnUserFellowAtk, m_AtkCount);
            // The callback comes after all hits, so 3 bullets at 0.5 s give 1.5 s.
            this.CallWithDelay(callback, m_AtkDuration * m_AtkCount);
            TMonoSingleton<Timer>.S.Post2Scale(v =>
            {
                TSingleton<EventSystem>.S.Send(EventID.OnUserAtkComplete);
            }, m_AtkDuration, m_AtkCount);
            Log.i("user atk");
        }

        public override void DoIdleProcess()
        {
            Log.i("user idle");
            TSingleton<EventSystem>.S.Send(EventID.OnUserFellowIdle);
        }

        public override void DoMoveToBattleProcess(Action callback)
        {
            Log.i("user to atk");
            // Only x moves, over 1 second, and the move event below is sent as the slide starts.
            transform.DOLocalMoveX(m_EndPos.localPosition.x, 1)
                .OnComplete(() =>
                {
                    callback.Invoke();
                    DoIdleProcess();
                });
            TSingleton<EventSystem>.S.Send(EventID.OnUserFellowMove);
        }

        public override void DoMoveToIdleProcess(Action callback)
        {
            transform.DOLocalMoveX(m_StartPos.localPosition.x, 1)
                .OnComplete(() =>
                {
                    callback.Invoke();
                });         
            TSingleton<EventSystem>.S.Send(EventID.OnUserFellowMove);
            Log.i("user to idle");
        }

        public override void ApplyDamage(int damage)
        {
            base.ApplyDamage(damage);
        }
    }
}
