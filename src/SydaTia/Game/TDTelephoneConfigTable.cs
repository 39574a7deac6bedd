using System.Collections.Generic;
using System.Linq;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The phone call rewards by TelephonePanel.RewardType, from Telephone.txt: the cash times the
    /// coin speed, the diamonds, or the speed-up seconds.
    /// </summary>
    public static class TDTelephoneConfigTable
    {
        private static Dictionary<int, int> s_Values = DataTable.Read("Telephone.txt")
            .ToDictionary(row => int.Parse(row["rewardType"]), row => int.Parse(row["value"]));

        public static int GetValue(int rewardType)
        {
            return s_Values[rewardType];
        }
    }
}
