/*
 * Holds the whole save in one SaveData object, read as JSON from persistentDataPath and written
 * back with the current time. The getters hand out the live section objects, so changes made
 * through them reach the next Save.
 */
using System;
using System.IO;
using System.Text.Json;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The save: loaded from persistentDataPath at start (a new game when there is none) and saved
    /// on quit with the time.
    /// </summary>
    public class GameDataMgr : TSingleton<GameDataMgr>
    {
        /// <summary>
        /// Each section starts at its new-game defaults, which stand when no file exists.
        /// </summary>
        private class SaveData
        {
            public PlayerInfoData player = new PlayerInfoData();
            public BlockData block = new BlockData();
            public BossData boss = new BossData();
            public MissionData mission = new MissionData();
            public TalentData talent = new TalentData();
            public DateTime saveTime;
        }

        /// <summary>
        /// IncludeFields lets public fields such as player and saveTime serialize;
        /// IgnoreReadOnlyProperties keeps getter-only properties like killedCount out of the file.
        /// </summary>
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            IgnoreReadOnlyProperties = true,
            WriteIndented = true,
        };

        private SaveData m_Data = new SaveData();

        private string savePath
        {
            get { return Path.Combine(Application.persistentDataPath, "GameData.json"); }
        }

        /// <summary>
        /// The seconds between the last save and now become the offline time.
        /// </summary>
        public void Load()
        {
            if (!File.Exists(savePath))
            {
                Log.i("GameDataMgr: no save, a new game");
                return;
            }
            // The loaded object replaces the defaults, so sections should be fetched through the
            // getters after Load rather than held from before.
            m_Data = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(savePath), s_Options);
            // Whole seconds since the save: saved at 10:00:00 and loaded at 10:05:30 gives 330; a
            // clock set back gives 0 instead of a negative number.
            TMonoSingleton<GameplayMgr>.S.offlineTime = Math.Max(0, (int)(DateTime.Now - m_Data.saveTime).TotalSeconds);
            Log.i("GameDataMgr: loaded, offline for " + TMonoSingleton<GameplayMgr>.S.offlineTime + " s");
        }

        public void Save()
        {
            m_Data.saveTime = DateTime.Now;
            // Ensures the folder exists before writing; it does nothing if the folder is already
            // there.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(savePath, JsonSerializer.Serialize(m_Data, s_Options));
            Log.i("GameDataMgr: saved to " + savePath);
        }

        public PlayerInfoData GetPlayerInfoData()
        {
            return m_Data.player;
        }

        public BlockData GetBlockData()
        {
            return m_Data.block;
        }

        public BossData GetBossData()
        {
            return m_Data.boss;
        }

        public MissionData GetMissionData()
        {
            return m_Data.mission;
        }

        public TalentData GetTalentData()
        {
            return m_Data.talent;
        }
    }
}
