/*
 * Sound categories where All is 0, followed by buttons at 1 and elements at 2.
 */
using UnityEngine;

namespace DoozyUI
{
    public enum SoundType
    {
        All = 0,
        UIButtons,
        UIElements,
    }
}
