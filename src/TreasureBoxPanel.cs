/*
 * Reward chest popup that gives diamonds when the player level is divisible by 4 and coins
 * otherwise, with a multiplier paid only through a rewarded ad. OnPanelOpen picks the box type and
 * base amount, UpdateUI writes the texts, and Update keeps the ad button in step with ad
 * readiness. The collect button and a successful ad both hide the panel. The reward is credited in
 * OnPanelHideBegin when the trail effect finishes, and OnPanelHideComplete then closes the panel.
 */
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using UnityEngine;
using UnityEngine.UI;


public class TreasureBoxPanel : AbstractAnimPanel
{
    [SerializeField]
    private Text m_MoneyText;   //金额文本
    [SerializeField]
    private Text m_RateMoneyText; //倍率后的金额文本
    [SerializeField]
    private Text m_RateText;  //倍率的文本
    [SerializeField]
    private Button m_GetMoneyBtn;  //领取普通金币按钮
    [SerializeField]
    private Button m_AdUpgradeButton;  //广告倍数提升按钮
    [SerializeField]
    private Text m_MoneyCountText;
    [SerializeField]
    private Image m_MoneyIcon1;
    [SerializeField]
    private Image m_MoneyIcon2;
    [SerializeField]
    private GameObject m_ParticalObj;
    [SerializeField]
    private Image m_BoxIcon;
    private bool m_IsBigTreasureBox = false;

    /// <summary>
    /// Base amounts before any multiplier; on open, only the one that matches the box type is set.
    /// </summary>
    private BigInteger m_MoneyNum;
    private int m_DiamondNum;
    /// <summary>
    /// Multiplier shown to the player: 3 for diamond boxes, a random 3 to 8 for coin boxes.
    /// </summary>
    private int m_MoneyScale = 1;
    /// <summary>
    /// Multiplier actually paid out; it starts at 1 and becomes m_MoneyScale only when a rewarded
    /// ad succeeds.
    /// </summary>
    private int m_GetMoneyScale = 1;

    protected override void OnUIInit()
    {
        base.OnUIInit();
        Init();
    }

    private void Init()
    {
        // Collecting without an ad just hides the panel; OnPanelHideBegin then credits the reward
        // at m_GetMoneyScale.
        m_GetMoneyBtn.onClick.AddListener(() =>
        {
            //领取金币
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
            HideSelfWithAnim();
        });
        m_AdUpgradeButton.onClick.AddListener(() =>
        {
            //观看广告增加倍率
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickAD", "TreasureBoxPanel");
            if (m_IsBigTreasureBox)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event6");
            }
            else
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event4");
            }

            // The analytics events fire on every click, but the ad shows only if one is ready;
            // otherwise the click does nothing more.
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show("Treasurebox ad");
            }
        });
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event1");
        // Example: levels 4, 8 and 12 give a diamond box, while level 5 gives a coin box.
        m_IsBigTreasureBox = TSingleton<GameDataMgr>.S.GetPlayerInfoData().level % 4 == 0;

        OpenDependPanel(EngineUI.MaskPanel);
        if (m_IsBigTreasureBox)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event5");
            m_MoneyIcon1.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("Diamond_blue");
            m_MoneyIcon2.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("game_gold_icon3");
            m_BoxIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("xiangzi_2");
            int offset = TSingleton<GameDataMgr>.S.GetPlayerInfoData().level / 4;
            // Unity's int Random.Range excludes the upper bound, so at level 8 the offset is 2 and
            // the box holds 7 to 11 diamonds.
            m_DiamondNum = Random.Range(5 + offset,
                10 + offset);
            m_MoneyScale = 3;
        }
        else
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ABTest_event3");
            m_MoneyIcon1.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ui_money_gray");
            m_MoneyIcon2.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("game_Gold_icon_1");
            m_BoxIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("xiangzi_1");
            BigInteger incomePerSecond = TSingleton<GameDataMgr>.S.GetBlockData().GetTotalCoinIncreaseSpeed();
            int baseRewardRatio = TDLevelConfigTable.GetPlayerLevelUpReward(TSingleton<GameDataMgr>.S.GetPlayerInfoData().level);
            // Example: 50 coins per second times a level ratio of 10 gives a base of 500; with
            // multiplier 5 the ad option shows +2500.
            m_MoneyNum = incomePerSecond * baseRewardRatio;
            m_MoneyScale = UnityEngine.Random.Range(3, 9);
        }
        UpdateUI();
        // Each child particle renderer gets the panel's m_SortingOrder, so the particles draw at
        // the panel's sorting order.
        ParticleSystem[] comArr = m_ParticalObj.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in comArr)
        {
            item.GetComponent<Renderer>().sortingOrder = m_SortingOrder;
        }
    }

    protected override void OnPanelShowComplete()
    {
        base.OnPanelShowComplete();

    }

    private void ShowEffect()
    {

    }

    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();

        // The panel closes only after its hide animation has completed.
        CloseSelfPanel();

    }

    /// <summary>
    /// 金币和钻石（红钻$绿钻）
    /// </summary>
    private void UpdateUI()
    {
        if (m_IsBigTreasureBox)
        {
            // Diamond texts use plain integers, and the preview is the base times m_MoneyScale, so
            // 7 at x3 shows +21.
            m_MoneyText.text = "" + m_DiamondNum;
            m_RateText.text = "x" + m_MoneyScale.ToString();
            m_RateMoneyText.text = "+" + (m_DiamondNum * m_MoneyScale).ToString();
            m_MoneyCountText.text = "+" + m_DiamondNum;
        }
        else
        {
            m_MoneyText.text = StringHelper.FormatBigMoney(m_MoneyNum);
            m_RateText.text = "x" + m_MoneyScale.ToString();
            m_RateMoneyText.text = "+" + StringHelper.FormatBigMoney(m_MoneyNum * m_MoneyScale);
            m_MoneyCountText.text = "+" + StringHelper.FormatBigMoney(m_MoneyNum);
        }
    }

    private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        // Both flags must be true; an ad that shows but gives no reward leaves the panel open and
        // m_GetMoneyScale unchanged.
        if (isShowSuccess && isRewardSuccess)
        {
            m_GetMoneyScale = m_MoneyScale;
            HideSelfWithAnim();
        }
    }

    protected override void OnPanelHideBegin()
    {
        base.OnPanelHideBegin();
        if (m_IsBigTreasureBox)
        {
            TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("DiamondEffect",
                transform.position,
                TMonoSingleton<EffectMgr>.S.diamondPos,
                () =>
                {
                    // Diamonds are added only when the trail effect's callback runs; with
                    // m_GetMoneyScale 3 and 7 diamonds this adds 21.
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(m_GetMoneyScale * m_DiamondNum);
                    Log.i("diamond effect");

                });
        }
        else
        {
            TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect",
                transform.position,
                TMonoSingleton<EffectMgr>.S.moneyPos,
                () =>
                {
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(m_GetMoneyScale * m_MoneyNum);
                    Log.i("money effect");
                });
        }
    }

    void Update()
    {
        // 处理广告按钮状态
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            if (!m_AdUpgradeButton.interactable)
            {
                m_AdUpgradeButton.interactable = true;
                if (m_IsBigTreasureBox)
                {
                    m_RateMoneyText.text = "+" + (m_DiamondNum * m_MoneyScale).ToString();
                }
                else
                {
                    m_RateMoneyText.text = "+" + StringHelper.FormatBigMoney(m_MoneyNum * m_MoneyScale);
                }
            }
        }
        else
        {
            if (m_AdUpgradeButton.interactable)
            {
                m_AdUpgradeButton.interactable = false;
                // While no ad is ready, a localized loading message replaces the multiplied
                // preview, and the preview comes back once an ad is ready.
                m_RateMoneyText.text = TDLanguageTable.Get("Common_LoadingAD");
            }
        }
    }
}
