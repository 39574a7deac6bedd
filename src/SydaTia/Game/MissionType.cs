/*
 * Mission goals numbered 0 to 7, from collecting cash to answering a call.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum MissionType : int
    {
        CollectCash,
        UnlockArea,
        DefeatBoss,
        AreaLv,
        UpgradeSkill,
        AreaStars,
        MaxLvAreaCount,
        AnswerCall,
    }
}
