/*
 * Controller input modes: None is 0, KeyCode 1 and VirtualButton 2.
 */
namespace DoozyUI
{
    public enum ControllerInputMode
    {
        None = 0,
        KeyCode,
        VirtualButton
    }
}
