/*
 * Subscribes to EasyTouch's static touch start, down and up events and fans each one out to the
 * registered observers. Before every dispatch, observers that are destroyed Unity objects are
 * dropped from the list.
 */
using System;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Hands EasyTouch's touches to each observer that is still alive.
    /// </summary>
    public class InputMgr : TMonoSingleton<InputMgr>
    {
        private List<IInputObserver> m_Observers = new List<IInputObserver>();

        public void Init()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        public void AddTouchObserver(IInputObserver observer)
        {
            // Registering twice is ignored, so each observer gets one call per touch.
            if (!m_Observers.Contains(observer))
            {
                m_Observers.Add(observer);
            }
        }

        public void RemoveTouchObserver(IInputObserver observer)
        {
            m_Observers.Remove(observer);
        }

        /// <summary>
        /// Unsubscribing matters because the events are static and would otherwise keep this
        /// destroyed manager's handlers.
        /// </summary>
        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
        }

        private void OnTouchStart(Gesture gesture)
        {
            Notify(observer => observer.On_TouchStart(gesture));
        }

        private void OnTouchDown(Gesture gesture)
        {
            Notify(observer => observer.On_TouchDown(gesture));
        }

        private void OnTouchUp(Gesture gesture)
        {
            Notify(observer => observer.On_TouchUp(gesture));
        }

        private void Notify(Action<IInputObserver> call)
        {
            // Unity's == treats a destroyed object as null, so observers that never unregistered
            // are dropped here.
            m_Observers.RemoveAll(observer => observer is UnityEngine.Object unityObject && unityObject == null);
            // Iterating over a copy lets an observer register or unregister during its own call.
            Array.ForEach(m_Observers.ToArray(), call);
        }
    }
}
