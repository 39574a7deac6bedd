// Stand-in for the Qarth framework's core, written from the game's calls: singletons, Log, the
// event system and EventObj, Timer, CallWithDelay and RandomHelper.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public abstract class TSingleton<T> where T : TSingleton<T>
    {
        private static T s_Instance;

        static TSingleton()
        {
            Host.onReset += () => s_Instance = null;
        }

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return s_Instance;
            }
        }
    }

    public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        /// <summary>
        /// Made on first use, on a GameObject of its own.
        /// </summary>
        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    public static class Log
    {
        public static void i(object message)
        {
            Console.WriteLine("[I] " + message);
        }

        public static void e(object message)
        {
            Console.WriteLine("[E] " + message);
        }
    }

    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> handlers = Handlers(key);
            if (!handlers.Contains(fun))
            {
                handlers.Add(fun);
            }
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            Handlers(key).Remove(fun);
        }

        public void Send<T>(T key, params object[] param) where T : IConvertible
        {
            List<OnEvent> handlers = Handlers(key);
            foreach (OnEvent handler in handlers.ToArray())
            {
                if (handlers.Contains(handler))
                {
                    handler(key.ToInt32(null), param);
                }
            }
        }

        private List<OnEvent> Handlers<T>(T key) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (!m_Handlers.TryGetValue(id, out List<OnEvent> handlers))
            {
                handlers = new List<OnEvent>();
                m_Handlers[id] = handlers;
            }
            return handlers;
        }
    }

    /// <summary>
    /// While enabled, registered for the events that SetInterestEvent lists, which go to
    /// HandleEvent.
    /// </summary>
    public class EventObj : MonoBehaviour
    {
        protected int[] m_InteresetEvents;

        protected virtual void SetInterestEvent()
        {
        }

        public virtual void HandleEvent(int eventId, params object[] param)
        {
        }

        protected virtual void OnEnable()
        {
            SetInterestEvent();
            foreach (int eventId in m_InteresetEvents ?? new int[0])
            {
                TSingleton<EventSystem>.S.Register(eventId, HandleEvent);
            }
        }

        protected virtual void OnDisable()
        {
            foreach (int eventId in m_InteresetEvents ?? new int[0])
            {
                TSingleton<EventSystem>.S.UnRegister(eventId, HandleEvent);
            }
        }
    }

    /// <summary>
    /// Calls back every interval with the tick number, 1 to count.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int count;
            public int tick;
            public float elapsed;
            public bool done;
        }

        private List<TimerItem> m_Items = new List<TimerItem>();
        private int m_NextId;

        public int Post2Scale(Action<int> callback, float interval, int count = 1)
        {
            return Post2Really(callback, interval, count);
        }

        public int Post2Really(Action<int> callback, float interval, int count = 1)
        {
            TimerItem item = new TimerItem { id = ++m_NextId, callback = callback, interval = interval, count = count };
            m_Items.Add(item);
            return item.id;
        }

        public void Cancel(int id)
        {
            m_Items.FindAll(item => item.id == id).ForEach(item => item.done = true);
        }

        private void Update()
        {
            foreach (TimerItem item in m_Items.ToArray())
            {
                item.elapsed += Time.deltaTime;
                while (!item.done && item.elapsed + 1e-4f >= item.interval)
                {
                    item.elapsed -= item.interval;
                    item.tick++;
                    item.done = item.tick >= item.count;
                    item.callback(item.tick);
                }
            }
            m_Items.RemoveAll(item => item.done);
        }
    }

    public static class MonoBehaviourExtension
    {
        public static void CallWithDelay(this MonoBehaviour mono, Action action, float delay = 0)
        {
            mono.StartCoroutine(Delay(action, delay));
        }

        private static IEnumerator Delay(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
