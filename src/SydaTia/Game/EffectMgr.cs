using System;
using DG.Tweening;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Effects live under this manager, outside the panel that asked for them, which may close
    /// first.
    /// </summary>
    public class EffectMgr : TMonoSingleton<EffectMgr>
    {
        /// <summary>
        /// Where the coin and diamond counters are on the screen.
        /// </summary>
        public Vector3 moneyPos = new Vector3(-250, 600, 0);
        public Vector3 diamondPos = new Vector3(250, 600, 0);

        private float m_TrailTime = 0.5f;

        /// <summary>
        /// The effect flies from one point to the other, then calls onComplete and is removed.
        /// </summary>
        public void ShowRewardTrailEffect(string effectName, Vector3 from, Vector3 to, Action onComplete)
        {
            GameObject effect = SpawnEffect(effectName, from, transform);
            effect.transform.DOLocalMove(transform.InverseTransformPoint(to), m_TrailTime).OnComplete(() =>
            {
                onComplete();
                Destroy(effect);
            });
        }

        public void ShowUIEffectInPanel(string effectName, Vector3 pos, float time, Transform parent, int sortingOrder)
        {
            GameObject effect = SpawnEffect(effectName, pos, parent);
            foreach (Renderer renderer in effect.GetComponentsInChildren<Renderer>())
            {
                renderer.sortingOrder = sortingOrder;
            }
            this.CallWithDelay(() => Destroy(effect), time);
        }

        private GameObject SpawnEffect(string effectName, Vector3 pos, Transform parent)
        {
            GameObject effect = Instantiate(ResLoader.Allocate("EffectLoader").LoadSync(effectName) as GameObject, parent);
            effect.transform.position = pos;
            return effect;
        }
    }
}
