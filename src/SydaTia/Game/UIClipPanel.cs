/*
 * Panel that runs a clip effect on a target by passing it to the UIClipImage found among its
 * children during init.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class UIClipPanel : AbstractPanel
    {
        private UIClipImage m_ClipImage;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_ClipImage = GetComponentInChildren<UIClipImage>();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // args must be a Transform, a float and a Vector3 in that order; other types throw on
            // these casts.
            Transform target = (Transform)args[0];
            float time = (float)args[1];
            Vector3 scaleChange = (Vector3)args[2];
            RectTransform rectTransform = target.GetComponent<RectTransform>();
            m_ClipImage.ShowClip(rectTransform, time, scaleChange);
        }
    }
}
