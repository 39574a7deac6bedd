/*
 * Pooled floating reward label that takes its text and position from the caller, pops upward at a
 * random scale, fades out, then hands itself back to UILoader. Both Show methods reset transform
 * and alpha first, because a reused instance keeps the state left by its last fade-out. DigitJump
 * then chains the move into SetAlpha, whose text fade ends in RecycleSelf.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class CoinReward : MonoBehaviour
    {
        [SerializeField]
        private Image m_MoneyImage;
        [SerializeField]
        private Text m_TextCoinNum;
        private RectTransform m_RectTransform;
        private float m_EndScale;
        private float m_ChangeTime = 0.3f;
        private Vector3 m_V3ChangePos = Vector3.zero;
        private float m_HideTime = 0.8f;

        void Start()
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
        }
        public void ShowAddGansterEffect(Vector3 pos, string s)
        {
            // Start may not have run yet when a freshly spawned instance is shown, so the
            // RectTransform is fetched here as well.
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
            m_TextCoinNum.text = s;
            m_RectTransform.localPosition = pos;
            m_RectTransform.localScale = Vector3.one;
            m_RectTransform.localEulerAngles = Vector3.zero;
            // The near-instant fade back to 0.8 alpha undoes the fade to 0 from the previous use.
            m_TextCoinNum.DOFade(0.8f, 0.01f);
            m_MoneyImage.DOFade(0.8f, 0.01f);
            DigitJump();
        }

        public void ShowCoinRewardEffect(Vector3 pos, BigInteger rewardSum)
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
            m_TextCoinNum.text = StringHelper.FormatBigMoney(rewardSum);
            m_RectTransform.localPosition = pos;
            m_RectTransform.localScale = Vector3.one;
            m_RectTransform.localEulerAngles = Vector3.zero;
            m_TextCoinNum.DOFade(0.8f, 0.01f);
            m_MoneyImage.DOFade(0.8f, 0.01f);
            DigitJump();
        }

       private void DigitJump()
        {
            // Example: with end scale 1.1 and offset 60, a label at y 100 grows to 1.1 and rises
            // to y 160 in 0.3 seconds, because the move is relative.
            m_EndScale = UnityEngine.Random.Range(0.9f, 1.2f);
            m_V3ChangePos = new Vector3(0, UnityEngine.Random.Range(50f, 70f), 0);
            m_RectTransform.DOScale(m_EndScale, m_ChangeTime);
            m_RectTransform.DOLocalMove(m_V3ChangePos, m_ChangeTime).SetRelative().OnComplete(delegate () { SetAlpha(); });
        }

        private void SetAlpha()
        {
            // Killing first stops the quick restore fades still running on these graphics before
            // the 0.8-second fade-out starts.
            m_TextCoinNum.DOKill();
            m_MoneyImage.DOKill();
            m_TextCoinNum.DOFade(0f, m_HideTime).OnComplete(delegate () { RecycleSelf(); });
            m_MoneyImage.DOFade(0f, m_HideTime);
        }

        private void RecycleSelf()
        {
            UILoader.S.RecycleObj(gameObject);
        }
    }
}
