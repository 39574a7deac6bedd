/*
 * Keeps each talent's level in a private list marked JsonInclude for System.Text.Json, and
 * totalLevel sums the levels. GetTalentData adds a level-0 entry for an unknown id, so a plain
 * lookup also grows the list. OnUpgrade raises the level before it sends OnTalentUpgraded, so
 * handlers see the new level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Qarth;

namespace SydaTia.Game
{
    public class TalentData
    {
        public class TalentItemData
        {
            public int id;
            public int level;

            public void OnUpgrade()
            {
                level++;
                TSingleton<EventSystem>.S.Send(EventID.OnTalentUpgraded, id);
            }
        }

        [JsonInclude]
        private List<TalentItemData> m_Talents = new List<TalentItemData>();

        public int totalLevel
        {
            get { return m_Talents.Sum(talent => talent.level); }
        }

        /// <summary>
        /// A talent not upgraded yet is at level 0.
        /// </summary>
        public TalentItemData GetTalentData(int id)
        {
            TalentItemData talent = m_Talents.Find(item => item.id == id);
            if (talent == null)
            {
                talent = new TalentItemData { id = id };
                m_Talents.Add(talent);
            }
            return talent;
        }
    }
}
