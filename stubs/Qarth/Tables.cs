// Stand-in for the Qarth framework's data tables, written from the game's calls: the language,
// const and purchase tables, read from the game's data files in its Resources folder (tab-separated,
// one row a line, the first line naming the columns).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Qarth
{
    public static class DataTable
    {
        public static List<Dictionary<string, string>> Read(string fileName)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", fileName));
            string[] columns = lines[0].Split('\t');
            return lines.Skip(1).Where(line => line.Trim().Length > 0).Select(line =>
            {
                string[] cells = line.Split('\t');
                return columns.Select((column, i) => new KeyValuePair<string, string>(column, i < cells.Length ? cells[i] : string.Empty))
                    .ToDictionary(pair => pair.Key, pair => pair.Value);
            }).ToList();
        }
    }

    public static class TDLanguageTable
    {
        private static Dictionary<string, string> s_Texts = DataTable.Read("Language.txt").ToDictionary(row => row["key"], row => row["text"]);

        /// <summary>
        /// The text for the key, or the key itself where the table has none.
        /// </summary>
        public static string Get(string key)
        {
            return s_Texts.TryGetValue(key, out string text) ? text : key;
        }
    }

    public enum ConstType
    {
        SOUND_BUTTONCLICK,
    }

    public static class TDConstTable
    {
        private static Dictionary<string, string> s_Values = DataTable.Read("Const.txt").ToDictionary(row => row["key"], row => row["value"]);

        public static string QueryString(ConstType key, string defaultValue)
        {
            return s_Values.TryGetValue(key.ToString(), out string value) ? value : defaultValue;
        }
    }

    public class TDPurchase
    {
        public string id;
        public int price;
        public string localPriceString;
    }

    public static class TDPurchaseTable
    {
        private static List<TDPurchase> s_Purchases = DataTable.Read("Purchase.txt")
            .Select(row => new TDPurchase { id = row["id"], price = int.Parse(row["price"]), localPriceString = row["localPriceString"] }).ToList();

        public static TDPurchase GetData(string id)
        {
            return s_Purchases.Find(purchase => purchase.id == id);
        }
    }
}
