/*
 * Swipe directions, with None as the default 0 when there is no swipe.
 */
namespace DoozyUI.Gestures
{
    public enum SimpleSwipe
    {
        None,
        Left,
        Right,
        Up,
        Down,
    }
}
