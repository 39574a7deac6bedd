using Qarth;

namespace SydaTia.Game
{
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        /// <summary>
        /// The seconds between the last save and this start; GameDataMgr.Load sets it.
        /// </summary>
        public int offlineTime;
    }
}
