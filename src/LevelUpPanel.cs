/*
 * Shows a level-up reward equal to the current total coin income speed times the level's reward
 * factor, along with a random multiplier that a rewarded ad can unlock. Opening computes the
 * amounts and fills the texts. Either button ends in HideSelfWithAnim, and the coins are credited
 * when hiding begins, through the completion callback of a money trail effect. A fully successful
 * ad first sets m_GetMoneyScale to the shown multiplier, so the credit becomes m_MoneyNum times
 * that multiplier. When the hide animation completes, the panel closes itself.
 */
using System;
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPanel : AbstractAnimPanel
{
    [SerializeField] private Text m_NameText;
    [SerializeField] private Text m_MoneyText;
    [SerializeField] private Text m_RateMoneyText;
    [SerializeField] private Text m_GetMoneyText;
    [SerializeField] private Text m_RateText;
    [SerializeField] private Button m_GetMoneyBtn;
    [SerializeField] private Button m_AdUpgradeButton;
    [SerializeField] private Text m_MoneyCountText;
    [SerializeField] private Spine.Unity.SkeletonGraphic[] m_Spines;
    [SerializeField] private RectTransform[] m_PropertyBGs;

    /// <summary>
    /// Base reward for this opening, displayed alone and multiplied, and set only in OnPanelOpen.
    /// </summary>
    private BigInteger m_MoneyNum;
    private int m_MoneyScale = 1;
    /// <summary>
    /// Factor applied when coins are credited; it starts at 1 and takes m_MoneyScale only after a
    /// rewarded ad fully succeeds.
    /// </summary>
    private int m_GetMoneyScale = 1;

    protected override void OnUIInit()
    {
        base.OnUIInit();
        Init();
    }

    void Init()
    {
        m_GetMoneyBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
            // Declining the ad still credits the base amount, since the credit runs in
            // OnPanelHideBegin.
            HideSelfWithAnim();
        });
        
        m_AdUpgradeButton.onClick.AddListener(() =>
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event2");
            // When no ad is ready, the click only records the analytics event.
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                AdDisplayer.Builder().SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete).SetPlacementID("MainReward").Show("levelup");
            }
        });
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event1");
        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("LevelUp", GameDataMgr.S.GetPlayerInfoData().level.ToString());
        this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

        BigInteger moneyIncreaseSpeed = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed();
        int levelUpReward = TDLevelConfigTable.GetPlayerLevelUpReward(GameDataMgr.S.GetPlayerInfoData().level);
        m_MoneyNum = moneyIncreaseSpeed * levelUpReward;
        // Integer Random.Range excludes the upper bound, so the multiplier is 3 to 8. For example,
        // income 50 with reward factor 10 gives 500, and a multiplier of 5 shows +2500 on the rate
        // text.
        m_MoneyScale = UnityEngine.Random.Range(3, 9);

        UpdateUI();
    }

    protected override void OnPanelShowComplete()
    {
        base.OnPanelShowComplete();
    }

    private void ShowEffect()
    {
        for (int i = 0; i < m_PropertyBGs.Length; i++)
        {
            m_PropertyBGs[i].DOKill();
            // Recentres x to 0 while keeping y, so a killed shake cannot leave the background
            // offset.
            m_PropertyBGs[i].transform.localPosition = new Vector3(0, m_PropertyBGs[i].transform.localPosition.y, 0);
        }
        this.CallWithDelay(() =>
        {
            m_Spines[0].gameObject.SetActive(true);
            m_Spines[0].AnimationState.SetAnimation(1, "animation", false);
            // A relative 0.1 move over 0.05 s with four yoyo loops goes out and back twice, ending
            // where it started.
            m_PropertyBGs[0].DOMoveX(-0.1f, 0.05f)
                .SetRelative(true)
                .SetLoops(4, LoopType.Yoyo);
        });
        // The second slot's effect starts 0.2 s after the first.
        this.CallWithDelay(() =>
        {
            m_Spines[1].gameObject.SetActive(true);
            m_Spines[1].AnimationState.SetAnimation(1, "animation", false);
            m_PropertyBGs[1].DOMoveX(-0.1f, 0.05f)
                .SetRelative(true)
                .SetLoops(4, LoopType.Yoyo);
        }, 0.2f);
    }

    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();
        CloseSelfPanel();
    }

    private void UpdateUI()
    {
        m_NameText.text = TDLanguageTable.Get("FameUpgradePanel_Title");
        m_MoneyText.text = m_MoneyNum.FormatBigMoney();
        m_GetMoneyText.text = "+" + m_MoneyNum.FormatBigMoney();
        m_RateText.text = "x" + m_MoneyScale;
        m_RateMoneyText.text = "+" + (m_MoneyNum * m_MoneyScale).FormatBigMoney();
        m_MoneyCountText.text = "+" + m_MoneyNum.FormatBigMoney();
    }

    private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            // Both flags are required; an ad that shows but gives no reward leaves the factor
            // unchanged and the panel open.
            m_GetMoneyScale = m_MoneyScale;
            HideSelfWithAnim();
        }
    }

    protected override void OnPanelHideBegin()
    {
        base.OnPanelHideBegin();
        TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect", transform.position,
            TMonoSingleton<EffectMgr>.S.moneyPos, () =>
            {
                // The credit happens only when the trail effect reports completion on its way to
                // moneyPos.
                GameDataMgr.S.GetPlayerInfoData().AddCoinNum(m_GetMoneyScale * m_MoneyNum);
                Log.i("money effect");
            });
    }
}
