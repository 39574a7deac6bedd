/*
 * Shows one boss card: its hp, attack and icon from the config table, a cooldown countdown on the
 * middle button, and a timed unlock run that the player starts by paying coins and can shorten by
 * watching an ad or spending diamonds. SetItem loads the config row, and Init fills the card and
 * registers for block-unlock, coin-change and fight-panel-closed events. The unlock UI is built
 * only while the highest unlocked block equals the boss's position. The fight and cooldown
 * countdowns run on separate Timer ids and write the remaining seconds back to the saved boss data
 * on each tick. A won fight or the final unlock records the kill, shakes and explodes the card,
 * then destroys it and sends OnBossDead.
 */
using DG.Tweening;
using SydaTia.Game;
using Qarth;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BossItemView : ItemView
{
    [SerializeField] private Button m_MidleBtn;
    [SerializeField] private Text m_HpText;
    [SerializeField] private Text m_AtkText;
    [SerializeField] private Text m_CountDownText;
    [SerializeField] GameObject m_CountDownObj;
    [SerializeField] Image m_BossHeadIcon;

    //Boss 进度
    [SerializeField] GameObject m_FightProgressObj;
    [SerializeField] Text m_FightProgressText;
    [SerializeField] Image m_FightBossProgressImage;

    #region ABTest

    [SerializeField] GameObject m_StartUnlockObj;

    [SerializeField] Button m_UnlockBtn;
    [SerializeField] Text m_UnlockBtnTotalTimeText;
    [SerializeField] Text m_UnlockText;

    [SerializeField] Button m_WatchADBtn;
    [SerializeField] Text m_WatchADBtnText;
    [SerializeField] Button m_DiamondUnlockBtn;
    [SerializeField] Text m_DiamondUnlockText;
    [SerializeField] Button m_FinalUnlockBtn;

    #endregion

    /// <summary>
    /// Config row loaded by SetItem; the other methods read it, so SetItem has to run first.
    /// </summary>
    TDBossConfig m_BossData;

    //Boss的cd
    int m_TimerId = -1;
    /// <summary>
    /// Id of the running cooldown timer, or -1 when none is running.
    /// </summary>
    int m_CDTimerId = -1;
    /// <summary>
    /// Cooldown length in seconds, taken from saved data by CalculateCDTime and reset to 3 when a
    /// cooldown ends.
    /// </summary>
    int m_CDTime;


    //boss的战斗进度
    int m_ProgressInitTime = 60;
    /// <summary>
    /// Length in seconds of the current unlock timer run. Ads and diamonds shorten it, and it is
    /// reset to m_ProgressInitTime when a run ends.
    /// </summary>
    int m_ProgressTime;
    /// <summary>
    /// Seconds left in the current run, set each tick to m_ProgressTime - i; the diamond cost and
    /// the ad halving are computed from it.
    /// </summary>
    int m_ProgressLeftTime;

    /// <summary>
    /// Seconds the ad button claims to remove, shown with a leading minus sign.
    /// </summary>
    int m_SubTime;
    /// <summary>
    /// 1800 seconds. It is the floor of GetSubTime and the threshold below which an ad ends the run
    /// outright.
    /// </summary>
    int m_MinTime = 30 * 60;

    int m_UnlockNeedDiamondCount;


    /// <summary>
    /// RefreshUIByRemoteConfig runs again on every block unlock, so this flag keeps offline time
    /// from being subtracted more than once per card.
    /// </summary>
    bool m_HasRemoveOfflineTime = false;


    public override void SetItem(int id)
    {
        base.SetItem(id);

        Log.i("boos id " + id);
        m_BossData = TDBossConfigTable.GetData(id);

        Init();
    }

    void Init()
    {
        m_HpText.text = m_BossData.hp.ToString();
        m_AtkText.text = m_BossData.atk.ToString();

        TSingleton<SpriteLoader>.S.ResetImageSprite(m_BossData.bossIcon, m_BossHeadIcon);

        // CalculateCDTime has to come before TryShowBtn, because TryShowBtn may call SetCDState,
        // which starts a timer of m_CDTime seconds.
        CalculateCDTime();

        TryShowBtn();

        m_MidleBtn.onClick.AddListener(() =>
        {
            OpenFightBossPanel();
        });

        TSingleton<EventSystem>.S.Register(EventID.OnBlockUnlocked, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnAddCoinNum, HandleEvent);

        TSingleton<EventSystem>.S.Register(EventID.OnBossFightOverPanelClosed, HandleEvent);

        // The config length replaces the default of 60 before RefreshUIByRemoteConfig, which shows
        // it as the total time and uses it when a fight starts.
        m_ProgressInitTime = TDBossConfigTable.GetBossTime(m_BossData.bossID);
        RefreshUIByRemoteConfig();
    }

    void RefreshUIByRemoteConfig()
    {
        // Both panels start hidden and are shown again only when this boss sits on the current
        // block, so cards on other blocks show neither.
        m_FightProgressObj.SetActive(false);
        m_StartUnlockObj.SetActive(false);
        int blockId = TSingleton<GameDataMgr>.S.GetBlockData().GetMaxUnlockedBlockId();

        if (blockId == m_BossData.bossPosition)
        {
            BossData bossData = TSingleton<GameDataMgr>.S.GetBossData();
            if (bossData.IsFightingBoss(m_BossData.bossID))
            {
                m_ProgressTime = bossData.GetProgressTime(m_BossData.bossID);

                if (!m_HasRemoveOfflineTime)
                {
                    m_HasRemoveOfflineTime = true;
                    m_ProgressTime -= TMonoSingleton<GameplayMgr>.S.offlineTime;
                }

                // A run that finished while offline is clamped to one second so the timer still
                // reaches its completion branch. For example, 100 saved seconds with 250 offline
                // seconds gives -150, which becomes 1.
                if (m_ProgressTime <= 0)
                {
                    m_ProgressTime = 1;
                }

                m_ProgressLeftTime = m_ProgressTime;
            }

            m_StartUnlockObj.SetActive(true);

            //total time
            m_UnlockBtnTotalTimeText.text = TSingleton<DigitMgr>.S.GetCountDownBySum(m_ProgressInitTime);

            //unlock cost
            string bossUnlockCost = TDBossConfigTable.GetBossUnlockCost(m_BossData.bossID);
            BigInteger cost = new BigInteger(bossUnlockCost);
            m_UnlockText.text = StringHelper.FormatBigMoney(cost);

            // The comparison is strict, so a coin total exactly equal to the cost leaves the
            // button disabled.
            bool canUnlock = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() > cost;
            if (canUnlock)
            {
                m_UnlockBtn.enabled = true;
                // Disabling the Button component stops clicks but applies no disabled tint, so the
                // Image colour is set by hand in both branches.
                m_UnlockBtn.GetComponent<Image>().color = Color.white;
            }
            else
            {
                m_UnlockBtn.enabled = false;
                m_UnlockBtn.GetComponent<Image>().color = Color.gray;
            }

            // This method runs again on each OnBlockUnlocked, so earlier listeners are removed
            // first and one click runs each handler once.
            m_UnlockBtn.onClick.RemoveAllListeners();
            m_UnlockBtn.onClick.AddListener(() =>
            {
                Log.i("Boss fight btn clicked in AB test mode");
                // Deducts the cost that was parsed when this listener was built.
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(-cost);
                // A coin-paid run always starts at the full configured length, so the bar fills
                // from zero.
                m_ProgressTime = m_ProgressInitTime;
                m_ProgressLeftTime = m_ProgressInitTime;
                RefreshText();
                
                SetFightProgress();
                m_StartUnlockObj.SetActive(false);
            });

            m_MidleBtn.onClick.RemoveAllListeners();

            m_WatchADBtn.onClick.RemoveAllListeners();
            m_WatchADBtn.onClick.AddListener(() =>
            {
                // The ad is shown only if one is ready, and the reward is handled in OnAdComplete.
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnAdComplete)
                        .SetPlacementID("MainReward")
                        .Show("Boss ad");
                }
            });

            m_FinalUnlockBtn.onClick.RemoveAllListeners();
            m_FinalUnlockBtn.onClick.AddListener(() =>
            {
                // Saved progress is cleared before DoFightWin, because the card destroys itself
                // afterwards.
                TSingleton<GameDataMgr>.S.GetBossData().RemoveFightBossProgress(m_BossData.bossID);

                DoFightWin();
            });

            m_MidleBtn.onClick.RemoveAllListeners();

            m_DiamondUnlockBtn.onClick.RemoveAllListeners();
            m_DiamondUnlockBtn.onClick.AddListener(() =>
            {
                // Diamonds end the run at once: m_ProgressTime becomes 1, so the restarted timer
                // completes on its first tick, and the countdown text is hidden.
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum() >= m_UnlockNeedDiamondCount)
                {
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(-m_UnlockNeedDiamondCount);

                    m_ProgressTime = 1;

                    SetFightProgress(true);
                }
            });

            // Resumes a fight found in saved data with its loaded length and skips the start
            // panel.
            if (bossData.IsFightingBoss(m_BossData.bossID))
            {
                 SetFightProgress();
                m_StartUnlockObj.SetActive(false);
            }


            RefreshText();
        }
    }

    void RefreshDiamondUnlockBtnState()
    {
        // One diamond per 120 seconds left, using integer division: 250 seconds costs 2, and
        // anything under 120 seconds costs 0.
        m_UnlockNeedDiamondCount = m_ProgressLeftTime / 120;

        m_DiamondUnlockText.text = m_UnlockNeedDiamondCount.ToString();


        if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum() >= m_UnlockNeedDiamondCount)
        {
            m_DiamondUnlockBtn.enabled = true;
            m_DiamondUnlockBtn.GetComponent<Image>().color = Color.white;
        }
        else
        {
            m_DiamondUnlockBtn.enabled = false;
            m_DiamondUnlockBtn.GetComponent<Image>().color = Color.gray;
        }
    }

    int GetSubTime()
    {
        // Half the run, raised to at least m_MinTime, and otherwise rounded down to a whole
        // minute. For example, 7250 gives 3625 and then 3600, while 3000 gives 1500 and so 1800.
        int subTime = m_ProgressTime / 2;

        if (subTime < m_MinTime)
        {
            return m_MinTime;
        }
        else
        {
            int mod = subTime % 60;
            return subTime - mod;
        }
    }

    void RefreshText()
    {
        m_SubTime = GetSubTime();
        m_WatchADBtnText.text = "-" + TSingleton<DigitMgr>.S.GetCountDownBySum(m_SubTime);

        // Uses the same cost formula as RefreshDiamondUnlockBtnState but leaves the button state
        // alone.
        m_UnlockNeedDiamondCount = m_ProgressLeftTime / 120;

        m_DiamondUnlockText.text = m_UnlockNeedDiamondCount.ToString();
    }

    void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
    {
        // The reward applies only when the ad both showed and granted its reward.
        if (isShowSuccess && isRewardSuccess)
        {
            if (m_ProgressLeftTime > m_MinTime)
            {
                // The timer restarts on the halved length, so it ends that many seconds from now.
                m_ProgressTime = m_ProgressLeftTime / 2;
                SetFightProgress();
            }
            else
            {
                // With 1800 seconds or fewer left, an ad finishes the run like diamonds do. With
                // nothing left, the timer is not touched.
                if (m_ProgressLeftTime > 0)
                {
                    m_ProgressTime = 1;
                    SetFightProgress(true);
                }
            }

            // Left time is set to the new run length so the ad and diamond texts use it before the
            // first tick arrives.
            m_ProgressLeftTime = m_ProgressTime;
            RefreshText();
        }
    }

    void CalculateCDTime()
    {
        // A saved cooldown that is zero or negative falls back to 3 seconds.
        int cdTime = TSingleton<GameDataMgr>.S.GetBossData().GetCDTime(m_BossData.bossID);
        if (cdTime > 0)
        {
            m_CDTime = cdTime;
        }
        else
        {
            m_CDTime = 3;
        }
    }

    void HandleEvent(int id, params object[] param)
    {
        EventID eventID = (EventID) id;

        switch (eventID)
        {
            case EventID.OnBlockUnlocked:
                // A new block can move this boss onto or off the current block, so both the middle
                // button and the unlock UI are recomputed.
                TryShowBtn();

                RefreshUIByRemoteConfig();
                break;
            case EventID.OnBossFightOverPanelClosed:
                if (param.Length == 0)
                {
                    Log.e("boss fight param error");
                    return;
                }

                // Every boss card gets this event, so only the card whose id is in param[0]
                // reacts, and param[1] carries the win flag.
                int bossId = (int) param[0];

                if (bossId == m_BossData.bossID)
                {
                    OnFightBossPanelClose((bool) param[1]);
                }

                break;
            case EventID.OnAddCoinNum:
                // Re-parses the cost so the unlock button follows every coin change, with the same
                // strict comparison as the build step.
                string bossUnlockCost = TDBossConfigTable.GetBossUnlockCost(m_BossData.bossID);
                BigInteger cost = new BigInteger(bossUnlockCost);
                bool canUnlock = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() > cost;
                if (canUnlock)
                {
                    m_UnlockBtn.enabled = true;
                    m_UnlockBtn.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    m_UnlockBtn.enabled = false;
                    m_UnlockBtn.GetComponent<Image>().color = Color.gray;
                }

                break;
        }
    }

    /// <summary>
    /// The middle button is clickable only when this boss is on the current block and no cooldown
    /// is running.
    /// </summary>
    void TryShowBtn()
    {
        int blockId = TSingleton<GameDataMgr>.S.GetBlockData().GetMaxUnlockedBlockId();
        if (blockId == m_BossData.bossPosition)
        {
            bool isBossCding = TSingleton<GameDataMgr>.S.GetBossData().IsBossCDing(m_BossData.bossID);
            if (isBossCding)
            {
                SetCDState();
            }
            else
            {
                m_MidleBtn.interactable = true;
                m_CountDownObj.SetActive(false);
            }
        }
        else
        {
            m_MidleBtn.interactable = false;
            m_CountDownText.text = string.Empty;
        }
    }

    void OpenFightBossPanel()
    {
        Log.i("fight boss");

        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BossFightOverPanel, m_BossData.bossID);
    }

    //战斗结束
    void OnFightBossPanelClose(bool win)
    {
        // Only a win has an effect here; a loss leaves the card as it is.
        if (win)
        {
            m_MidleBtn.interactable = false;
            DoFightWin();
        }
    }

    void DoFightLose()
    {
        SetCDState();
    }

    //开始挑战
    void SetFightProgress(bool hideProgressText = false)
    {
        // Starts or restarts an unlock run of m_ProgressTime seconds, showing the bar and saving
        // progress on every tick.
        m_FightProgressObj.SetActive(true);
        m_MidleBtn.interactable = false;

        if (hideProgressText)
        {
            m_FightProgressText.gameObject.SetActive(false);
        }
        else
        {
            m_FightProgressText.gameObject.SetActive(true);
            m_FightProgressText.text = TSingleton<DigitMgr>.S.GetCountDownBySum(m_ProgressTime);
        }

        SetUnlockProgress(0);

        // Saved right away so the run survives even if the game closes before the first tick.
        TSingleton<GameDataMgr>.S.GetBossData().SetFightBossProgress(m_BossData.bossID, m_ProgressTime);

        // Cancels any earlier run so an ad or diamond restart never leaves two timers updating the
        // same bar.
        if (m_TimerId != -1)
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            m_TimerId = -1;
        }

        // The callback runs once per second with tick index i, and m_ProgressTime - i is the
        // number of seconds left.
        m_TimerId = TMonoSingleton<Timer>.S.Post2Really(i =>
        {
            m_ProgressLeftTime = m_ProgressTime - i;
            SetUnlockProgress(i);
            m_FightProgressText.text = TSingleton<DigitMgr>.S.GetCountDownBySum(m_ProgressTime - i);
            TSingleton<GameDataMgr>.S.GetBossData().SetFightBossProgress(m_BossData.bossID, m_ProgressTime - i);

            RefreshDiamondUnlockBtnState();

            // On the last tick the run resets to its full length, the timer is cancelled, and the
            // final unlock button appears so the player can claim the kill.
            if (i == m_ProgressTime)
            {
                 m_FightProgressObj.SetActive(false);

                m_MidleBtn.interactable = true;

                m_ProgressTime = m_ProgressInitTime;
                TMonoSingleton<Timer>.S.Cancel(m_TimerId);
                m_TimerId = -1;

                m_FightProgressObj.SetActive(false);

                m_FinalUnlockBtn.gameObject.SetActive(true);
            }
        }, 1, m_ProgressTime);
    }

    void SetUnlockProgress(int i)
    {
        // Fraction of the full length already used, counting seconds that earlier shortening
        // removed. With init 3600 and a run of 1800, tick 0 gives 0.5 and tick 900 gives 0.75; the
        // clamp keeps it within the fill range.
        float target = (float) (m_ProgressInitTime - m_ProgressTime + i) / m_ProgressInitTime;
        target = Mathf.Clamp01(target);

        m_FightBossProgressImage.fillAmount = target;
    }

    //开始cd
    void SetCDState()
    {
        m_CountDownObj.SetActive(true);
        m_MidleBtn.interactable = false;

        m_CountDownText.text = m_CDTime.ToString();

        // The cooldown is saved at its start and again on each tick, so CalculateCDTime can resume
        // it later.
        TSingleton<GameDataMgr>.S.GetBossData().SetFightBossCD(m_BossData.bossID, m_CDTime);

        // The cooldown has its own timer id, so it and a fight timer never cancel each other.
        if (m_CDTimerId != -1)
        {
            TMonoSingleton<Timer>.S.Cancel(m_CDTimerId);
        }
        m_CDTimerId = TMonoSingleton<Timer>.S.Post2Really(i =>
        {
            // The countdown text shows the seconds left in the cooldown.
            m_CountDownText.text = (m_CDTime - i).ToString();

            TSingleton<GameDataMgr>.S.GetBossData().SetFightBossCD(m_BossData.bossID, m_CDTime - i);

            if (i == m_CDTime)
            {
                m_CountDownObj.SetActive(false);

                m_MidleBtn.interactable = true;
                // After a cooldown ends the next one falls back to 3 seconds, the same default
                // CalculateCDTime uses when no saved cooldown exists.
                m_CDTime = 3;
                TMonoSingleton<Timer>.S.Cancel(m_CDTimerId);
                m_CDTimerId = -1;

                TSingleton<GameDataMgr>.S.GetBossData().RemoveFightBossCD(m_BossData.bossID);
            }
        }, 1, m_CDTime);
    }

    void DoFightWin()
    {
        OnBossDead();
    }

    void OnBossDead()
    {
        // The kill is recorded before any animation, so it stays saved even though the card is
        // destroyed a second later.
        TSingleton<GameDataMgr>.S.GetBossData().OnBossKilled(m_BossData.bossID);

        // The shake lasts 0.5 s. At 0.5 s the explosion plays and the first child is scaled to
        // zero, and at 1 s the card is destroyed and OnBossDead is sent.
        transform.DOShakePosition(0.5f, 50, 30, 90, false);

        this.CallWithDelay(() =>
        {
            TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("boss_boom",
                transform.position, 0.5f, transform,
                TMonoSingleton<UIMgr>.S.FindPanel(UIID.MainGamePanel).maxSortingOrder);
            transform.GetChild(0).localScale = Vector3.zero;
        }, 0.5f);

        this.CallWithDelay(() =>
        {
            Destroy(gameObject);
            TSingleton<EventSystem>.S.Send(EventID.OnBossDead);
        }, 1f);
    }

    private void OnDestroy()
    {
        // The event system keeps HandleEvent, so all three registrations made in Init are removed
        // here.
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBlockUnlocked, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBossFightOverPanelClosed, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
    }

    void Update()
    {
        // Pressing the 2 key plays the explosion effect on this card without killing the boss.
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("boss_boom",
                transform.position, 0.5f, transform,
                TMonoSingleton<UIMgr>.S.FindPanel(UIID.MainGamePanel).maxSortingOrder);
        }
    }
}
