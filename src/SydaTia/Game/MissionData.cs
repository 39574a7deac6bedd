using System.Text.Json.Serialization;

namespace SydaTia.Game
{
    /// <summary>
    /// Which mission is current, in the order of TDMissionConfigTable, and the calls answered.
    /// </summary>
    public class MissionData
    {
        [JsonInclude]
        private int m_CurMissionIndex;
        [JsonInclude]
        private int m_AnsweredCallCount;

        public int curMissionIndex
        {
            get { return m_CurMissionIndex; }
        }

        public int answeredCallCount
        {
            get { return m_AnsweredCallCount; }
        }

        public bool allComplete
        {
            get { return m_CurMissionIndex >= TDMissionConfigTable.missions.Count; }
        }

        public void OnPhoneAnswered()
        {
            m_AnsweredCallCount++;
        }

        /// <summary>
        /// Moves on to the next mission when the current one is the one done.
        /// </summary>
        public void OnMissionDone(int id)
        {
            if (!allComplete && TDMissionConfigTable.missions[m_CurMissionIndex].id == id)
            {
                m_CurMissionIndex++;
            }
        }
    }
}
