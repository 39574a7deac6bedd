/*
 * Screen kinds where None is 0, followed by Normal at 1 and IPhoneX at 2.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum ScreenType
    {
        None,
        Normal,
        IPhoneX,
    }
}
