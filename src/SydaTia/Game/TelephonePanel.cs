/*
 * Runs a random phone-call reward offer. On open it picks a reward type and amount and fills the
 * texts and icon. It grants the reward when a rewarded ad completes with success, or simply hides
 * when the player declines. Instant cash is scaled by the player's total coin increase speed,
 * diamonds are added as a flat count, and the two speed-up types start timed boosts in the game
 * config. One variant of the cash offer swaps the single ad button for a pair: a free button that
 * pays half, and an ad button that pays four times that half. Each frame the ad buttons are greyed
 * out with a loading text while no ad is ready, and open and close send events that other code can
 * react to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class TelephonePanel : AbstractAnimPanel
    {
        /// <summary>
        /// The numeric values serve both as keys into the telephone config table and as the range
        /// that the open code picks from.
        /// </summary>
        public enum RewardType
        {
            InstantCash = 1,
            InstantDiamond = 2,
            CashSpeedUp = 3,
            ExpSpeedUp = 4,
        }

        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_RewardText;
        [SerializeField]
        private Text m_GetText;
        [SerializeField]
        private Button m_AdGetBtn;
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField]
        private Text m_CloseText;
        [SerializeField]
        private Text m_ContentText;
        [SerializeField]
        private Image m_RewardIconImage;
        [SerializeField]
        private Text m_RewardNumText;

        [SerializeField]
        private Button m_GetCashBtn;
        [SerializeField]
        private Transform m_ABTestBtnObj;
        [SerializeField]
        private Button m_ADGetMoneyBtn;
        [SerializeField]
        private Text m_GetCashText;
        [SerializeField]
        private Text m_AdGetCashText;

        /// <summary>
        /// Set on each open and read later by the ad callbacks, so the reward granted is the one
        /// picked on the latest open.
        /// </summary>
        private RewardType m_RewardType;
        private int m_RewardNum;
        /// <summary>
        /// Half-reward amount for the split-button cash variant; Update also shows four times this
        /// value on the ad button.
        /// </summary>
        private BigInteger totalCoin;


        protected override void OnUIInit()
        {
            base.OnUIInit();

            Init();
        }

        private void Init()
        {
            m_TitleText.text = TDLanguageTable.Get("Telephone_Title");
            m_RewardText.text = TDLanguageTable.Get("Telephone_DescripTitle");
            m_GetText.text = TDLanguageTable.Get("Telephone_ButtonOK");
            m_CloseText.text = TDLanguageTable.Get("Telephone_ButtonNO");

            // Init runs once at UI init, so these listeners are added a single time, unlike the
            // split-button listeners that are added on each open.
            m_AdGetBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickAD", "TelephonePanel");
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                    AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show("Telephone");
                }
            });

            m_CloseBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel(EngineUI.MaskPanel);
            // While tutorial step 5 is unfinished, opening sends this event so the guide can
            // continue from here.
            if (!TMonoSingleton<GuideMgr>.S.IsGuideFinish(5))
            {
                TSingleton<EventSystem>.S.Send(EventID.OnTelephonePanelOpen);
            }

            // Unity's integer Random.Range excludes the upper bound, so type is 1 or 2
            // (InstantCash or InstantDiamond) and anim is 0 or 1.
            int type = UnityEngine.Random.Range(1, 3);

            int anim = UnityEngine.Random.Range(0, 2);
            // In the changed-tutorial test group, while step 5 is unfinished, the offer is forced
            // to the split-button cash variant.
            if (AbTestActor.IsTutorialChanged() && !TMonoSingleton<GuideMgr>.S.IsGuideFinish(5))
            {
                type = 1;
                anim = 1;
            }

            m_RewardType = (RewardType)type;
            // Going by its uses below, the table value is a coin-speed multiplier for InstantCash,
            // a diamond count for InstantDiamond and a number of seconds for the speed-ups.
            int value = TDTelephoneConfigTable.GetValue((int)m_RewardType);
            m_RewardNum = value;
            SetRewardValueText();
            m_ContentText.text = GetContentByType();
            LoadRewardIcon();
            if (m_RewardType == RewardType.InstantCash && anim>0)
            {
                m_RewardNumText.enabled = false;
                m_AdGetBtn.transform.gameObject.SetActive(false);
                m_ABTestBtnObj.gameObject.SetActive(true);
                // Multiplying before dividing keeps precision in the integer division: speed 1001
                // with value 3 gives 3003/2 = 1501, where dividing first would give 500*3 = 1500.
                // The free button pays this amount and the ad button pays four times it, which is
                // twice the plain cash offer.
                totalCoin = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed() * value / 2;
                m_GetCashText.text = "+" + StringHelper.FormatBigMoney(totalCoin);
                m_AdGetCashText.text ="+"+ StringHelper.FormatBigMoney(totalCoin*4);
                // These listeners are added on every open, so those of an earlier open are removed
                // first.
                m_GetCashBtn.onClick.RemoveAllListeners();
                m_GetCashBtn.onClick.AddListener(() =>
                {
                    // The coins are added in the callback handed to the trail effect, using the
                    // amount fixed at open time.
                    TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect", transform.position, TMonoSingleton<EffectMgr>.S.moneyPos, () => { TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(totalCoin); });
                    HideSelfWithAnim();
                });
                m_ADGetMoneyBtn.onClick.RemoveAllListeners();
                m_ADGetMoneyBtn.onClick.AddListener(() =>
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickAD", "TelephonePanel");
                    if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                        AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnABTestAdComplete)
                        .SetPlacementID("MainReward")
                        .Show("Telephone");
                    }
                });
            }
        }

        private void OnABTestAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect", transform.position, TMonoSingleton<EffectMgr>.S.moneyPos, () => 
                {
                    // Recomputed from the current coin speed rather than taken from totalCoin.
                    // With speed 1000 and value 60 this gives 30000, which is paid as 120000.
                    BigInteger rewardNum = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed() * m_RewardNum/2;
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(rewardNum * 4);
                });
                // Counts as an answered call only after a rewarded ad; the free half-reward button
                // does not call this.
                TSingleton<GameDataMgr>.S.GetMissionData().OnPhoneAnswered();
                HideSelfWithAnim();
            }
        }

        private void LoadRewardIcon()
        {
            string iconName = string.Empty;
            switch (m_RewardType)
            {
                case RewardType.CashSpeedUp:
                    iconName = "tel_speed_icon";
                    break;
                case RewardType.ExpSpeedUp:
                    iconName = "tel_exp_icon";
                    break;
                case RewardType.InstantCash:
                    iconName = "game_Gold_icon_1";
                    break;
                case RewardType.InstantDiamond:
                    iconName = "gold_3";
                    break;
                default:
                    break;
            }

            // A type with no matching case leaves the name empty, and the icon keeps its previous
            // sprite.
            if (!string.IsNullOrEmpty(iconName))
            {
                TSingleton<SpriteLoader>.S.ResetImageSprite(iconName, m_RewardIconImage);
            }
        }

        private string GetContentByType()
        {
            string ret = string.Empty;
            if (m_RewardType == RewardType.InstantCash)
            {
                ret = TDLanguageTable.Get("InstantCashDescription");
            }
            else if (m_RewardType == RewardType.InstantDiamond)
            {
                ret = TDLanguageTable.Get("InstantDiamondDescription");
            }
            else if (m_RewardType == RewardType.ExpSpeedUp)
            {
                ret = TDLanguageTable.Get("ExpSpeedUpDescription");
            }
            else if (m_RewardType == RewardType.CashSpeedUp)
            {
                ret = TDLanguageTable.Get("CashSpeedUpDescription");
            }
            return ret;
        }
        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
        {
            // A skipped or failed ad leaves the panel open, so the player can try again or
            // decline.
            if (isShowSuccess&&isRewardSuccess)
            {
                //获得奖励
                int rewardValue = m_RewardNum;
                if (m_RewardType == RewardType.InstantCash)
                {
                    TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect", transform.position, TMonoSingleton<EffectMgr>.S.moneyPos, () =>
                    {
                        // Computed inside the callback, so the coin amount uses the speed at the
                        // time the callback runs, which can differ from the number shown at open.
                        BigInteger rewardNum = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed() * rewardValue;
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(rewardNum);
                    });
                }
                else if (m_RewardType == RewardType.InstantDiamond)
                {
                    TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("DiamondEffect", transform.position, TMonoSingleton<EffectMgr>.S.diamondPos, () => { TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(rewardValue); });
                }
                else if (m_RewardType == RewardType.ExpSpeedUp)
                {
                    // Speed-up values are passed as durations, and SetRewardValueText shows them
                    // as seconds.
                    TSingleton<GameConfig>.S.StartLevelSpeedUp(rewardValue);
                }
                else if (m_RewardType == RewardType.CashSpeedUp)
                {
                    TSingleton<GameConfig>.S.StartMoneySpeedUp(rewardValue);
                }
                TSingleton<GameDataMgr>.S.GetMissionData().OnPhoneAnswered();
                HideSelfWithAnim();
            }
        }

        private void SetRewardValueText()
        {
            int value = m_RewardNum;
            if (m_RewardType == RewardType.InstantCash)
            {
                // Example: with coin speed 1000 and table value 60 the label shows +60000,
                // formatted by FormatBigMoney.
                BigInteger rewardNum = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed() * value;
                m_RewardNumText.text ="+"+ StringHelper.FormatBigMoney(rewardNum);
            }
            else if (m_RewardType == RewardType.CashSpeedUp || m_RewardType == RewardType.ExpSpeedUp)
            {
                m_RewardNumText.text = "TIME: +" + value.ToString() +" SEC";
            }
            else
            {
                m_RewardNumText.text = "+" + value.ToString();
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
        private void Update()
        {
            // Interactable is flipped only when ad readiness changes, so the texts are rewritten
            // on transitions rather than every frame. The ad-ready text of the split button is
            // rebuilt from totalCoin.
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                if (!m_ADGetMoneyBtn.interactable)
                {
                    m_ADGetMoneyBtn.interactable = true;
                    m_AdGetCashText.text = "+" + StringHelper.FormatBigMoney(totalCoin * 4);
                }

                if (!m_AdGetBtn.interactable)
                {
                    m_AdGetBtn.interactable = true;
                    m_GetText.text = TDLanguageTable.Get("Telephone_ButtonOK");
                }
            }
            else
            {
                if (m_ADGetMoneyBtn.interactable)
                {
                    m_ADGetMoneyBtn.interactable = false;
                    m_AdGetCashText.text = TDLanguageTable.Get("Common_LoadingAD");
                }

                if (m_AdGetBtn.interactable)
                {
                    m_AdGetBtn.interactable = false;
                    m_GetText.text = TDLanguageTable.Get("Common_LoadingAD");
                }
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

            // Sent on every close, whether or not a reward was taken.
            TSingleton<EventSystem>.S.Send(EventID.OnTelephonePanelClosed);

        }
    }
}
