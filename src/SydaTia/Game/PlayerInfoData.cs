/*
 * Stores the player's coins, diamonds and level for the save, firing an event after each money
 * change.
 */
using System.Text.Json.Serialization;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// A new game starts with 1000 coins and 50 diamonds, at level 1.
    /// </summary>
    public class PlayerInfoData
    {
        /// <summary>
        /// Coins are kept as decimal text so any size survives JSON; GetCoinNum parses it on each
        /// call.
        /// </summary>
        [JsonInclude]
        private string m_CoinNum = "1000";
        [JsonInclude]
        private int m_DiamondNum = 50;

        public int level = 1;

        public int diamondCount
        {
            get { return m_DiamondNum; }
        }

        public BigInteger GetCoinNum()
        {
            return new BigInteger(m_CoinNum);
        }

        public int GetDiamondNum()
        {
            return m_DiamondNum;
        }

        public void AddCoinNum(BigInteger num)
        {
            // Parses, adds and writes the text back; a negative num subtracts.
            m_CoinNum = (GetCoinNum() + num).ToString();
            TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
        }

        public void AddDiamondNum(int num)
        {
            m_DiamondNum += num;
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondNum);
        }
    }
}
