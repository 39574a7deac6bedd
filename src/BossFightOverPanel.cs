/*
 * Shows the result of a boss fight and handles the reward or retry choice. OnPanelOpen reads a win
 * flag and a boss id from its arguments, hides both result groups and calls UpdateUI, which fills
 * in either the win group (base coins or an ad-multiplied amount) or the lose group (ad revive or
 * close). Every choice ends in HideSelfWithAnim. When the hide animation finishes the panel closes
 * itself, and OnClose then sends OnBossFightOverPanelClosed unless a rewarded revive has already
 * sent OnFightBossRestart instead. The effect object is switched on only for a win, after the show
 * animation completes.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;
using SydaTia.Game;

public class BossFightOverPanel : AbstractAnimPanel
{
    [SerializeField]
    private Text m_TitleText;

    [Header("Win")]
    [SerializeField]
    private Text m_AdRateText;
    [SerializeField]
    private Text m_RateMoneyText;
    [SerializeField]
    private Text m_MoneyText;
    [SerializeField]
    private Button m_AdRateBtn;
    [SerializeField]
    private Button m_MoneyBtn;
    [SerializeField]
    private Image m_BossHeadImg;
    [SerializeField]
    private GameObject m_WinObj;

    [Header("Lose")]
    [SerializeField]
    private Text m_AdDescribeText;
    [SerializeField]
    private Text m_AdText;
    [SerializeField]
    private Button m_AdRetryBtn;
    [SerializeField]
    private Button m_CloseBtn;
    [SerializeField]
    private GameObject m_LoseObj;

    [SerializeField]
    private GameObject m_EffectObj;

    private bool m_Win;
    private int m_BossId;

    private int m_Rate;
    private BigInteger m_RateMoney;
    private BigInteger m_Money;

    /// <summary>
    /// Cleared only by a fully rewarded revive, so one opening sends either the closed event or the
    /// restart event, never both. It is reset to true on every open.
    /// </summary>
    private bool m_ShouldSendCloseEvent = true;

    protected override void OnUIInit()
    {
        base.OnUIInit();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

        // The arguments are read as the win flag first and the boss id second. A null argument
        // leaves the value from the previous opening in place.
        if (args.Length > 0)
        {
            if (args[0] != null)
            {
                m_Win = (bool)args[0];
            }

            if (args[1] != null)
            {
                m_BossId = (int)args[1];
            }
        }

        m_ShouldSendCloseEvent = true;

        // Both groups start hidden so that a reused panel shows only the group UpdateUI switches
        // back on.
        m_WinObj.SetActive(false);
        m_LoseObj.SetActive(false);

        m_EffectObj.SetActive(false);

        UpdateUI();
    }

    private void UpdateUI()
    {
        if (m_Win)
        {
            m_WinObj.SetActive(true);
            m_TitleText.text = "WIN";

            SpriteLoader.S.ResetImageSprite("Boss" + m_BossId, m_BossHeadImg);

            // The base reward is the first bonus entry's value multiplied by the block data's
            // total coin increase speed.
            m_Money = TDBossConfigTable.GetBossBonusData(m_BossId)[0].Value * GameDataMgr.S.GetBlockData().GetTotalCoinIncreaseSpeed();

            // The integer Random.Range excludes its upper bound, so the multiplier is 2 to 8. For
            // example, a rate of 5 on 1000 coins shows x5 and +5000.
            m_Rate = UnityEngine.Random.Range(2, 9);
            m_RateMoney = m_Rate * m_Money;

            m_MoneyText.text = StringHelper.FormatBigMoney(m_Money);
            m_AdRateText.text = "x" + m_Rate;
            m_RateMoneyText.text = "+" + StringHelper.FormatBigMoney(m_RateMoney);

            // Listeners are cleared before adding because the panel can be opened again, and each
            // opening would otherwise stack another handler.
            m_AdRateBtn.onClick.RemoveAllListeners();
            m_AdRateBtn.onClick.AddListener(delegate ()
            {
                // If no ad is ready the tap does nothing and the panel stays open.
                if (AdsMgrExtend.S.AdsIsReadyByName())
                {
                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnMoneyRateAdFinish)
                        .SetPlacementID("MainReward")
                        .Show("FightWinRate");
                }
            });

            m_MoneyBtn.onClick.RemoveAllListeners();
            m_MoneyBtn.onClick.AddListener(delegate ()
            {
                // Coins are credited in the trail effect's completion callback, not at the tap,
                // while the panel starts hiding straight away.
                EffectMgr.S.ShowRewardTrailEffect("MoneyEffect", transform.position, EffectMgr.S.moneyPos, delegate ()
                {
                    GameDataMgr.S.GetPlayerInfoData().AddCoinNum(m_Money);
                    Log.i("money effect");
                });
                HideSelfWithAnim();
            });
        }
        else
        {
            m_TitleText.text = "LOSE";

            m_LoseObj.SetActive(true);
            m_AdDescribeText.text = "YOU LOSE";
            m_AdText.text = "REVIVE";

            m_AdRetryBtn.onClick.RemoveAllListeners();
            m_AdRetryBtn.onClick.AddListener(delegate ()
            {
                if (AdsMgrExtend.S.AdsIsReadyByName())
                {
                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnRetryAdFinish)
                        .SetPlacementID("MainReward")
                        .Show("FightRetry");
                }
            });

            m_CloseBtn.onClick.RemoveAllListeners();
            m_CloseBtn.onClick.AddListener(delegate ()
            {
                HideSelfWithAnim();
            });
        }
    }

    /// <summary>
    /// Grants the multiplied amount instead of the base amount. If the ad is skipped or fails, the
    /// panel stays open and the base coins can still be taken.
    /// </summary>
    private void OnMoneyRateAdFinish(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            EffectMgr.S.ShowRewardTrailEffect("MoneyEffect", transform.position, EffectMgr.S.moneyPos, delegate ()
            {
                GameDataMgr.S.GetPlayerInfoData().AddCoinNum(m_RateMoney);
                Log.i("money effect");
            });

            HideSelfWithAnim();

        }
    }

    /// <summary>
    /// On a full reward, suppresses the closed event and sends OnFightBossRestart, so the fight
    /// panel restarts its timer instead of closing.
    /// </summary>
    private void OnRetryAdFinish(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            Log.i("retry fight");
            m_ShouldSendCloseEvent = false;
            EventSystem.S.Send(EventID.OnFightBossRestart);
                
            HideSelfWithAnim();
        }
    }

    protected override void OnPanelShowComplete()
    {
        base.OnPanelShowComplete();

        if (m_Win)
        {
            m_EffectObj.SetActive(true);
        }
    }

    /// <summary>
    /// Closing waits for the end of the hide animation, and that close is what leads to OnClose.
    /// </summary>
    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();
        CloseSelfPanel();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (m_ShouldSendCloseEvent)
        {
            // Carries the boss id and the win flag. BossFightPanel listens for this event to close
            // itself.
            EventSystem.S.Send(EventID.OnBossFightOverPanelClosed, m_BossId, m_Win);
        }
    }
}
