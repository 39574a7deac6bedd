/*
 * Runs two separate speed-up countdowns, money and level, each sending its own start and end
 * events. A new start while one is running adds seconds and restarts the timer from the new total.
 * isMoneySpeedUp, which BlockData reads to double income, holds while money seconds remain.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The money and level speed-ups: countdowns that a new start adds to.
    /// </summary>
    public class GameConfig : TSingleton<GameConfig>
    {
        /// <summary>
        /// One countdown: leftTime is the only state readers see, and m_TimerId tracks the running
        /// timer, with -1 meaning none.
        /// </summary>
        private class SpeedUpCountDown
        {
            public int leftTime;
            private int m_TimerId = -1;
            private EventID m_StartEvent;
            private EventID m_EndEvent;
            private bool m_SendLeftTime;

            public SpeedUpCountDown(EventID startEvent, EventID endEvent, bool sendLeftTime)
            {
                m_StartEvent = startEvent;
                m_EndEvent = endEvent;
                m_SendLeftTime = sendLeftTime;
            }

            /// <summary>
            /// The start event when none was running; then every second the seconds left (for the
            /// money one), and the end event at 0.
            /// </summary>
            public void Add(int seconds)
            {
                // An extension sends no start event: with 20 s left, Add(10) only raises leftTime
                // to 30.
                if (leftTime <= 0)
                {
                    TSingleton<EventSystem>.S.Send(m_StartEvent);
                }
                leftTime += seconds;
                // Cancelling the old timer keeps one timer per countdown; otherwise two timers
                // would both write leftTime.
                if (m_TimerId != -1)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_TimerId);
                }
                // The closure captures this fixed total because leftTime is rewritten on every
                // tick.
                int total = leftTime;
                m_TimerId = TMonoSingleton<Timer>.S.Post2Really(i =>
                {
                    leftTime = total - i;
                    if (m_SendLeftTime)
                    {
                        TSingleton<EventSystem>.S.Send(EventID.OnRefreshSpeedUpTime, leftTime);
                    }
                    // Resetting m_TimerId lets the next Add skip the cancel, and since leftTime is
                    // 0 it sends the start event again.
                    if (leftTime == 0)
                    {
                        m_TimerId = -1;
                        TSingleton<EventSystem>.S.Send(m_EndEvent);
                    }
                }, 1, total);
            }
        }

        private SpeedUpCountDown m_MoneySpeedUp = new SpeedUpCountDown(EventID.OnMoneySpeedUp, EventID.OnMoneySpeedDown, true);
        private SpeedUpCountDown m_LevelSpeedUp = new SpeedUpCountDown(EventID.OnExpSpeedUp, EventID.OnExpSpeedDown, false);

        public bool isMoneySpeedUp
        {
            get { return m_MoneySpeedUp.leftTime > 0; }
        }

        public void StartMoneySpeedUp(int seconds)
        {
            m_MoneySpeedUp.Add(seconds);
        }

        public void StartLevelSpeedUp(int seconds)
        {
            m_LevelSpeedUp.Add(seconds);
        }
    }
}
