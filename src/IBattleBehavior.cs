/*
 * Battle actor contract: an idle step, three processes that each get an Action callback, and
 * damage given as an int.
 */
using System;
using UnityEngine;

public interface IBattleBehavior
{
    void DoIdleProcess();
    void DoMoveToBattleProcess(Action callback);
    void DoMoveToIdleProcess(Action callback);
    void DoAtkProcess(Action callback);
    void ApplyDamage(int damage);
}
