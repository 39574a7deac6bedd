/*
 * Builds the ordered mission list from Mission.txt and lets each mission measure how far the
 * current save is toward its goal. GetProgress reads a different saved figure for each
 * MissionType, and percent divides that figure by the goal. MissionData's index walks this list in
 * file order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The missions in order, from Mission.txt.
    /// </summary>
    public static class TDMissionConfigTable
    {
        public class MissionItem
        {
            public int id;
            public MissionType type;
            public string title;
            public string description;
            public int reward;
            private int m_Goal;

            /// <summary>
            /// A missing column, a non-numeric number or a type that is not a MissionType name
            /// throws while the list is built.
            /// </summary>
            public MissionItem(Dictionary<string, string> row)
            {
                id = int.Parse(row["id"]);
                type = Enum.Parse<MissionType>(row["type"]);
                title = row["title"];
                description = row["description"];
                reward = int.Parse(row["reward"]);
                m_Goal = int.Parse(row["goal"]);
            }

            public int GetGoal()
            {
                return m_Goal;
            }

            /// <summary>
            /// The game's state toward the goal, 0 to 1. Nothing holds area stars, so AreaStars
            /// stays at 0.
            /// </summary>
            public float percent
            {
                // GetProgress returns a float, so this divides in floating point: 1250 coins over
                // a goal of 5000 gives 0.25, and 7000 coins clamps to 1.
                get { return Mathf.Clamp01(GetProgress() / m_Goal); }
            }

            private float GetProgress()
            {
                GameDataMgr data = TSingleton<GameDataMgr>.S;
                switch (type)
                {
                    case MissionType.CollectCash:
                        // Coins are converted to float for the ratio; huge amounts lose precision,
                        // but the clamp keeps the result at 1.
                        return (float)data.GetPlayerInfoData().GetCoinNum();
                    case MissionType.UnlockArea:
                        return data.GetBlockData().GetMaxUnlockedBlockId();
                    case MissionType.DefeatBoss:
                        return data.GetBossData().killedCount;
                    case MissionType.AreaLv:
                        return data.GetBlockData().GetMaxBlockLevel();
                    case MissionType.UpgradeSkill:
                        return data.GetTalentData().totalLevel;
                    case MissionType.MaxLvAreaCount:
                        return data.GetBlockData().GetMaxLevelBlockCount();
                    case MissionType.AnswerCall:
                        return data.GetMissionData().answeredCallCount;
                    default:
                        // Types without a case count as no progress.
                        return 0;
                }
            }
        }

        /// <summary>
        /// File order is mission order, and MissionData's index points into this list.
        /// </summary>
        private static List<MissionItem> s_Missions = DataTable.Read("Mission.txt").Select(row => new MissionItem(row)).ToList();

        public static List<MissionItem> missions
        {
            get { return s_Missions; }
        }
    }
}
