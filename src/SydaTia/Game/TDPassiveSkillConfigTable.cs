/*
 * Loads every row of PassiveSkill.txt into a list once, when the class is first used, and looks
 * talents up by id. GetTalentItemData searches that list in order and gives the first talent with
 * the id, or null if no row has it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The talents, from PassiveSkill.txt: ten upgrade costs each, written "Diamond:5,Money:0,...".
    /// </summary>
    public static class TDPassiveSkillConfigTable
    {
        public enum CostType
        {
            Money,
            Diamond,
        }

        public class UpgradeTalentCost
        {
            public CostType costType;
            public int num;
        }

        public class TalentItemData
        {
            public int id;
            public string description;
            public int skillValue;
            public List<UpgradeTalentCost> costList;
        }

        /// <summary>
        /// Each cost entry splits on the colon into a CostType name, matched case-sensitively, and
        /// a count, so "Diamond:5,Money:0" gives Diamond 5 and then Money 0; a malformed entry
        /// throws on first use of the class.
        /// </summary>
        private static List<TalentItemData> s_Talents = DataTable.Read("PassiveSkill.txt").Select(row => new TalentItemData
        {
            id = int.Parse(row["id"]),
            description = row["description"],
            skillValue = int.Parse(row["skillValue"]),
            costList = row["costs"].Split(',').Select(cost => cost.Split(':'))
                .Select(cost => new UpgradeTalentCost { costType = Enum.Parse<CostType>(cost[0]), num = int.Parse(cost[1]) }).ToList(),
        }).ToList();

        public static TalentItemData GetTalentItemData(int id)
        {
            return s_Talents.Find(talent => talent.id == id);
        }
    }
}
