/*
 * Keeps per-boss fight and cooldown seconds in two dictionaries keyed by boss id, plus a list of
 * killed ids, all serialized into the save.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace SydaTia.Game
{
    /// <summary>
    /// For each boss the seconds left of its fight and of its cooldown, and the bosses killed.
    /// </summary>
    public class BossData
    {
        [JsonInclude]
        private Dictionary<int, int> m_FightProgress = new Dictionary<int, int>();
        [JsonInclude]
        private Dictionary<int, int> m_CDTime = new Dictionary<int, int>();
        [JsonInclude]
        private List<int> m_KilledBosses = new List<int>();

        public int killedCount
        {
            get { return m_KilledBosses.Count; }
        }

        public bool IsFightingBoss(int bossId)
        {
            return m_FightProgress.ContainsKey(bossId);
        }

        public int GetProgressTime(int bossId)
        {
            // A boss with no stored fight reads 0 seconds; use IsFightingBoss to tell that apart
            // from a stored 0.
            return m_FightProgress.TryGetValue(bossId, out int time) ? time : 0;
        }

        public void SetFightBossProgress(int bossId, int time)
        {
            // Overwrites any earlier value, so callers store the remaining seconds on each update.
            m_FightProgress[bossId] = time;
        }

        public void RemoveFightBossProgress(int bossId)
        {
            m_FightProgress.Remove(bossId);
        }

        public int GetCDTime(int bossId)
        {
            return m_CDTime.TryGetValue(bossId, out int time) ? time : 0;
        }

        public bool IsBossCDing(int bossId)
        {
            // A stored 0 and a removed entry both count as not cooling down.
            return GetCDTime(bossId) > 0;
        }

        public void SetFightBossCD(int bossId, int time)
        {
            m_CDTime[bossId] = time;
        }

        public void RemoveFightBossCD(int bossId)
        {
            m_CDTime.Remove(bossId);
        }

        public bool IsBossKilled(int bossId)
        {
            return m_KilledBosses.Contains(bossId);
        }

        public void OnBossKilled(int bossId)
        {
            // The check keeps the list free of duplicates, so killedCount counts distinct bosses
            // for the DefeatBoss mission.
            if (!IsBossKilled(bossId))
            {
                m_KilledBosses.Add(bossId);
            }
        }
    }
}
