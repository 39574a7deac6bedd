// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch events that InputMgr listens to, raised
// by the host for a touch on the screen.
namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
    }

    public static class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart;
        public static event TouchHandler On_TouchDown;
        public static event TouchHandler On_TouchUp;

        /// <summary>
        /// Stand-in only: one tap, its start, its hold and its end.
        /// </summary>
        public static void Touch()
        {
            Gesture gesture = new Gesture();
            On_TouchStart?.Invoke(gesture);
            On_TouchDown?.Invoke(gesture);
            On_TouchUp?.Invoke(gesture);
        }
    }
}
