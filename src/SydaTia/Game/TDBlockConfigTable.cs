/*
 * Parses Block.txt once into a list of TDBlockConfig rows, looked up by id.
 */
using System.Collections.Generic;
using System.Linq;
using Qarth;

namespace SydaTia.Game
{
    public class TDBlockConfig
    {
        public int id;
        public string cargoImage;
        public int income;
    }

    /// <summary>
    /// The blocks, from Block.txt: income is the coins a second at level 1.
    /// </summary>
    public static class TDBlockConfigTable
    {
        /// <summary>
        /// Runs when the class is first used; a missing column or a non-numeric id or income throws
        /// at that point.
        /// </summary>
        private static List<TDBlockConfig> s_Blocks = DataTable.Read("Block.txt").Select(row => new TDBlockConfig
        {
            id = int.Parse(row["id"]),
            cargoImage = row["cargoImage"],
            income = int.Parse(row["income"]),
        }).ToList();

        public static TDBlockConfig GetData(int id)
        {
            // Returns null for an id that is not in the file.
            return s_Blocks.Find(block => block.id == id);
        }
    }
}
