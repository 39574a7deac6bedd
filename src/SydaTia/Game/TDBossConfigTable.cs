/*
 * Reads Boss.txt once into TDBossConfig rows, turning number cells into ints and the bonus and
 * wheel cells into key/count pairs through ReadPairs. Every per-field getter looks the boss up by
 * id first, so an unknown id fails with a NullReferenceException rather than returning a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;

namespace SydaTia.Game
{
    public class TDBossConfig
    {
        public int bossID;
        public int hp;
        public int atk;
        public string bossIcon;
        public int bossPosition;
        public int atkPower;
        public int atkTime;
        public int bossTime;
        public string unlockCost;
        /// <summary>
        /// Bonus keys stay as plain strings; only wheel keys are checked against WheelItemType.
        /// </summary>
        public List<KeyValuePair<string, int>> bonusList;
        public TDBossConfigTable.WheelData wheelData;
    }

    /// <summary>
    /// The bosses, from Boss.txt. Pairs are written "key:value,key:value".
    /// </summary>
    public static class TDBossConfigTable
    {
        public enum WheelItemType
        {
            Bullet,
            Skull,
        }

        public class WheelData
        {
            public float roateSpeed;
            public List<KeyValuePair<WheelItemType, int>> wheelItemList;
        }

        /// <summary>
        /// Built on first use of the class; any bad or missing cell throws during that first use.
        /// </summary>
        private static List<TDBossConfig> s_Bosses = DataTable.Read("Boss.txt").Select(row => new TDBossConfig
        {
            bossID = int.Parse(row["bossID"]),
            hp = int.Parse(row["hp"]),
            atk = int.Parse(row["atk"]),
            bossIcon = row["bossIcon"],
            bossPosition = int.Parse(row["bossPosition"]),
            atkPower = int.Parse(row["atkPower"]),
            atkTime = int.Parse(row["atkTime"]),
            bossTime = int.Parse(row["bossTime"]),
            unlockCost = row["unlockCost"],
            bonusList = ReadPairs(row["bonus"], key => key),
            wheelData = new WheelData
            {
                roateSpeed = float.Parse(row["roateSpeed"]),
                wheelItemList = ReadPairs(row["wheel"], Enum.Parse<WheelItemType>),
            },
        }).ToList();

        /// <summary>
        /// This is the live list in file order; MainGamePanel walks it to build one item per boss
        /// not yet killed.
        /// </summary>
        public static List<TDBossConfig> dataList
        {
            get { return s_Bosses; }
        }

        public static TDBossConfig GetData(int bossId)
        {
            // Null when no row has that id.
            return s_Bosses.Find(boss => boss.bossID == bossId);
        }

        public static int GetBossHP(int bossId)
        {
            return GetData(bossId).hp;
        }

        public static int GetBossATK(int bossId)
        {
            return GetData(bossId).atk;
        }

        /// <summary>
        /// The player's hit in the tap fight.
        /// </summary>
        public static int GetATKPower(int bossId)
        {
            return GetData(bossId).atkPower;
        }

        /// <summary>
        /// The seconds of the tap fight.
        /// </summary>
        public static int GetATKTime(int bossId)
        {
            return GetData(bossId).atkTime;
        }

        /// <summary>
        /// The seconds of the unlock fight on the main screen.
        /// </summary>
        public static int GetBossTime(int bossId)
        {
            return GetData(bossId).bossTime;
        }

        public static string GetBossUnlockCost(int bossId)
        {
            return GetData(bossId).unlockCost;
        }

        public static List<KeyValuePair<string, int>> GetBossBonusData(int bossId)
        {
            return GetData(bossId).bonusList;
        }

        public static WheelData GetWheelData(int bossId)
        {
            return GetData(bossId).wheelData;
        }

        private static List<KeyValuePair<T, int>> ReadPairs<T>(string text, Func<string, T> readKey)
        {
            // Splits on commas, then each piece on colons, with the key from the first part and
            // the count from the second: "a:2,b:5" gives (a, 2) and (b, 5). A piece without a
            // colon throws, including the single piece that an empty cell yields.
            return text.Split(',').Select(pair => pair.Split(':'))
                .Select(pair => new KeyValuePair<T, int>(readKey(pair[0]), int.Parse(pair[1]))).ToList();
        }
    }
}
