using Qarth;

/// <summary>
/// Counts seconds down on the Timer, logging each tick, until none are left.
/// </summary>
public class CustomTimer
{
    private float m_Seconds;
    private float m_Interval;
    private int m_TimerId;

    public CustomTimer(float seconds, float interval)
    {
        m_Seconds = seconds;
        m_Interval = interval;
        m_TimerId = TMonoSingleton<Timer>.S.Post2Scale(OnTick, interval, int.MaxValue);
    }

    public void UpdateSeconds(float seconds)
    {
        m_Seconds = seconds;
    }

    private void OnTick(int tick)
    {
        m_Seconds -= m_Interval;
        Log.i("CustomTimer: " + m_Seconds + " s left");
        if (m_Seconds <= 0)
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
        }
    }
}
