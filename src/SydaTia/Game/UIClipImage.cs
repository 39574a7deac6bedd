using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A screen-wide image with a clip hole, in this image's space, that closes on a target.
    /// </summary>
    public class UIClipImage : Image
    {
        private Vector3 m_ClipCenter;
        private Vector2 m_StartSize;
        private Vector2 m_EndSize;
        private float m_ClipTime;
        private float m_ClipElapsed;

        public Rect clipRect { get; private set; }

        /// <summary>
        /// The hole goes from scaleChange times the target's rect to the target's rect over time.
        /// </summary>
        public void ShowClip(RectTransform target, float time, Vector3 scaleChange)
        {
            m_ClipCenter = transform.InverseTransformPoint(target.position);
            m_EndSize = new Vector2(target.rect.width, target.rect.height);
            m_StartSize = new Vector2(m_EndSize.x * scaleChange.x, m_EndSize.y * scaleChange.y);
            m_ClipTime = time;
            m_ClipElapsed = 0;
            SetClip(time > 0 ? 0 : 1);
        }

        private void Update()
        {
            if (m_ClipElapsed < m_ClipTime)
            {
                m_ClipElapsed += Time.deltaTime;
                SetClip(Mathf.Clamp01(m_ClipElapsed / m_ClipTime));
            }
        }

        private void SetClip(float t)
        {
            float width = m_StartSize.x + (m_EndSize.x - m_StartSize.x) * t;
            float height = m_StartSize.y + (m_EndSize.y - m_StartSize.y) * t;
            clipRect = new Rect(m_ClipCenter.x - width / 2, m_ClipCenter.y - height / 2, width, height);
            if (t >= 1)
            {
                Log.i("UIClipImage: clip hole " + width + " x " + height + " at " + m_ClipCenter);
            }
        }
    }
}
