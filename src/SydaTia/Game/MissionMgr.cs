using Qarth;

namespace SydaTia.Game
{
    public class MissionMgr : TSingleton<MissionMgr>
    {
        /// <summary>
        /// The current mission, or null once all are complete.
        /// </summary>
        public TDMissionConfigTable.MissionItem GetCurMissionItem()
        {
            MissionData missionData = TSingleton<GameDataMgr>.S.GetMissionData();
            return missionData.allComplete ? null : TDMissionConfigTable.missions[missionData.curMissionIndex];
        }
    }
}
