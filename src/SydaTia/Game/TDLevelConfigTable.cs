/*
 * Reads Level.txt rows as raw cell maps and answers hp, atk and level-up reward by picking the row
 * for a level.
 */
using System.Collections.Generic;
using System.Linq;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's levels, from Level.txt; a level past the last row reads the last row.
    /// </summary>
    public static class TDLevelConfigTable
    {
        private static List<Dictionary<string, string>> s_Levels = DataTable.Read("Level.txt");

        public static int GetCurrentPlayerHp()
        {
            return GetValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().level, "hp");
        }

        public static int GetCurrentPlayerATK()
        {
            return GetValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().level, "atk");
        }

        public static int GetPlayerLevelUpReward(int level)
        {
            return GetValue(level, "levelUpReward");
        }

        private static int GetValue(int level, string column)
        {
            // Takes the last row whose level is not above the one asked for, so rows must run in
            // ascending order: with rows 1, 5 and 10, level 7 reads row 5 and level 12 reads row
            // 10, while a level below every row falls back to the first row.
            Dictionary<string, string> row = s_Levels.LastOrDefault(r => int.Parse(r["level"]) <= level) ?? s_Levels[0];
            return int.Parse(row[column]);
        }
    }
}
