/*
 * Receiver for touch gestures: start, down, up, swipe, drag and long tap, each handed the gesture
 * data.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public interface IInputObserver
    {
        void On_TouchStart(Gesture gesture);
        void On_TouchDown(Gesture gesture);
        void On_TouchUp(Gesture gesture);
        void On_Swipe(Gesture gesture);
        /// <summary>
        /// Only the drag handler also reports whether the touch began on UI.
        /// </summary>
        void On_Drag(Gesture gesture, bool isTouchStartFromUI);
        void On_LongTap(Gesture gesture);
    }
}
