/*
 * Turns a count of seconds into an hh:mm:ss countdown string through one singleton method.
 */
using Qarth;

namespace SydaTia.Game
{
    public class DigitMgr : TSingleton<DigitMgr>
    {
        /// <summary>
        /// Seconds as "hh:mm:ss", e.g. 3725 gives 01:02:05.
        /// </summary>
        public string GetCountDownBySum(int sum)
        {
            // Hours are not wrapped at 24, so 90000 gives 25:00:00.
            return (sum / 3600).ToString("D2") + ":" + (sum / 60 % 60).ToString("D2") + ":" + (sum % 60).ToString("D2");
        }
    }
}
