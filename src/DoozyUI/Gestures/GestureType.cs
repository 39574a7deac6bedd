/*
 * Gesture kinds numbered 0 to 2: tap, long tap and swipe.
 */
namespace DoozyUI.Gestures
{
    public enum GestureType
    {
        Tap,
        LongTap,
        Swipe
    }
}
