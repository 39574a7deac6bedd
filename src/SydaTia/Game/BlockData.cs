using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The unlocked blocks and their levels; a new game has block 1 at level 1.
    /// </summary>
    public class BlockData
    {
        [JsonInclude]
        private Dictionary<int, int> m_BlockLevels = new Dictionary<int, int> { { 1, 1 } };

        public int GetMaxUnlockedBlockId()
        {
            return m_BlockLevels.Keys.Max();
        }

        public int GetMaxBlockLevel()
        {
            return m_BlockLevels.Values.Max();
        }

        public int GetMaxLevelBlockCount()
        {
            return m_BlockLevels.Values.Count(level => level >= Define.BLOCK_UPGRADE_LEVEL_MAX);
        }

        /// <summary>
        /// Each unlocked block's income times its level, summed, and doubled while a money speed-up
        /// runs.
        /// </summary>
        public BigInteger GetTotalCoinIncreaseSpeed()
        {
            BigInteger speed = 0;
            foreach (KeyValuePair<int, int> block in m_BlockLevels)
            {
                speed = speed + TDBlockConfigTable.GetData(block.Key).income * block.Value;
            }
            return TSingleton<GameConfig>.S.isMoneySpeedUp ? speed * 2 : speed;
        }

        public void RefreshAllBlockItemUpgradeCost()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeCostRefreshed);
        }
    }
}
