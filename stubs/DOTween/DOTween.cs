// Stand-in for DOTween (DG.Tweening): the shortcuts the game calls. Each tween moves its value every
// frame over its duration, runs OnComplete at its end, and stops when its target is destroyed or
// killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        Linear,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd,
    }

    public class Tween
    {
        internal Component m_Target;
        internal bool m_Killed;
        protected float[] m_Start;
        private float[] m_End;
        private readonly float m_Duration;
        private readonly Func<float[]> m_Get;
        private readonly Action<float[]> m_Set;
        private float m_Elapsed;
        private bool m_Relative;
        private int m_Loops = 1;
        private int m_LoopsDone;
        private LoopType m_LoopType;
        private Ease m_Ease;
        private TweenCallback m_OnComplete;

        internal Tween(Component target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
        {
            m_Target = target;
            m_Get = get;
            m_Set = set;
            m_End = end;
            m_Duration = duration;
            TweenRunner.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        public Tween SetRelative(bool isRelative = true)
        {
            m_Relative = isRelative;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops;
            m_LoopType = loopType;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>
        /// Advances the tween; true once it has ended.
        /// </summary>
        internal bool Update(float deltaTime)
        {
            if (m_Start == null)
            {
                m_Start = m_Get();
                if (m_Relative)
                {
                    m_End = m_End.Select((by, i) => m_Start[i] + by).ToArray();
                }
            }
            m_Elapsed += deltaTime;
            while (m_Elapsed >= m_Duration - 1e-4f)
            {
                m_LoopsDone++;
                if (m_Duration <= 0 || m_Loops != -1 && m_LoopsDone >= m_Loops)
                {
                    m_Set(Evaluate(m_LoopType == LoopType.Yoyo && m_LoopsDone % 2 == 0 ? 0 : 1));
                    m_OnComplete?.Invoke();
                    return true;
                }
                m_Elapsed -= m_Duration;
            }
            float fraction = m_Elapsed / m_Duration;
            if (m_LoopType == LoopType.Yoyo && m_LoopsDone % 2 == 1)
            {
                fraction = 1 - fraction;
            }
            // Every ease other than Linear runs here as OutQuad, t(2 - t), which is 0.75 of the
            // way at half the duration; DOTween offers many more eases than these two.
            m_Set(Evaluate(m_Ease == Ease.Linear ? fraction : fraction * (2 - fraction)));
            return false;
        }

        protected virtual float[] Evaluate(float fraction)
        {
            return Lerp(m_Start, m_End, fraction);
        }

        private static float[] Lerp(float[] from, float[] to, float fraction)
        {
            float[] value = new float[from.Length];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = from[i] + (to[i] - from[i]) * fraction;
            }
            return value;
        }
    }

    internal sealed class ShakeTween : Tween
    {
        private readonly float m_Strength;

        internal ShakeTween(Transform target, float duration, float strength)
            : base(target, () => Channels(target.localPosition), v => target.localPosition = new Vector3(v[0], v[1], v[2]), new float[3], duration)
        {
            m_Strength = strength;
            SetEase(Ease.Linear);
        }

        /// <summary>
        /// A random offset that shrinks to nothing, ending where it began.
        /// </summary>
        protected override float[] Evaluate(float fraction)
        {
            float[] value = (float[])m_Start.Clone();
            for (int i = 0; i < 2; i++)
            {
                value[i] += UnityEngine.Random.Range(-1f, 1f) * m_Strength * (1 - fraction);
            }
            return value;
        }

        internal static float[] Channels(Vector3 v)
        {
            return new[] { v.x, v.y, v.z };
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private static List<Tween> s_Tweens = new List<Tween>();
        private static TweenRunner s_Runner;

        static TweenRunner()
        {
            Host.onReset += () => s_Tweens.Clear();
        }

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            s_Tweens.Add(tween);
        }

        internal static int Kill(Component target)
        {
            List<Tween> killed = s_Tweens.FindAll(t => ReferenceEquals(t.m_Target, target));
            killed.ForEach(t => t.m_Killed = true);
            s_Tweens.RemoveAll(t => t.m_Killed);
            return killed.Count;
        }

        private void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (!tween.m_Killed && (tween.m_Target == null || tween.Update(Time.deltaTime)))
                {
                    tween.m_Killed = true;
                    s_Tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>
        /// RotateMode.Fast lerps each Euler angle on its own here, so going from 350 to 10 degrees
        /// sweeps back through 180; DOTween's Fast takes the short 20-degree turn.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration)
                .SetRelative(mode == RotateMode.LocalAxisAdd);
        }

        /// <summary>
        /// Only duration and strength are used here, while DOTween also shapes the shake by
        /// vibrato, randomness and snapping.
        /// </summary>
        public static Tween DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return new ShakeTween(target, duration, strength);
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tween(target, () => new[] { target.fillAmount }, v => target.fillAmount = v[0], new[] { endValue }, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tween(target, () => new[] { target.color.a }, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v[0]), new[] { endValue }, duration);
        }

        /// <summary>
        /// complete is ignored here, so tweens stop where they stand and no OnComplete runs; in
        /// DOTween, complete set to true first sends each tween to its end and fires its callbacks.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target);
        }

        private static Tween Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return new Tween(target, () => ShakeTween.Channels(get()), v => set(new Vector3(v[0], v[1], v[2])), ShakeTween.Channels(endValue), duration);
        }

        private static Tween Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return new Tween(target, () => new[] { ShakeTween.Channels(get())[axis] }, v =>
            {
                float[] channels = ShakeTween.Channels(get());
                channels[axis] = v[0];
                set(new Vector3(channels[0], channels[1], channels[2]));
            }, new[] { endValue }, duration);
        }
    }
}
