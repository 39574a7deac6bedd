/*
 * Shows a boost offer panel whose button plays a rewarded ad and, on a full reward, starts the
 * money speed-up and hides itself. The texts and the button listener are set up once at UI init.
 * On each open the panel pulls in the mask panel and subscribes to the speed-up time refresh
 * event, and it drops that subscription on close, so the countdown text only updates while the
 * panel is open. Hiding ends with the panel being closed.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SpeedUpPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescriptionText;
        [SerializeField]
        private Text m_IconText;
        [SerializeField]
        private Text m_TipText;
        [SerializeField]
        private Text m_CountDownText;
        [SerializeField]
        private Button m_AdGetBtn;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            Init();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel(EngineUI.MaskPanel);

            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnRefreshSpeedUpTime, HandleEvent);
        }

        protected override void OnClose()
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnRefreshSpeedUpTime, HandleEvent);
        }

        private void Init()
        {
            m_TitleText.text = TDLanguageTable.Get("BoostPanel_Title");
            m_DescriptionText.text = TDLanguageTable.Get("BoostPanel_Content");
            m_IconText.text = TDLanguageTable.Get("BoostPanel_IconText");
            m_TipText.text = TDLanguageTable.Get("BoostPanel_Tip");

            // The click does nothing when no ad is ready; no fallback text or retry is shown here.
            m_AdGetBtn.onClick.AddListener(() =>
            {
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                    AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show("SpeedUp");
                }
            });
        }

        private void HandleEvent(int id, params object[] param)
        {
            if (id == (int)EventID.OnRefreshSpeedUpTime)
            {
                // The event's first argument must be a boxed int of total time; a value of any
                // other type throws on this cast.
                int sumTime = (int)param[0];
                m_CountDownText.text = TSingleton<DigitMgr>.S.GetCountDownBySum(sumTime);
            }
        }

        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                // The duration is read from the telephone reward table under the CashSpeedUp key,
                // so this panel and the telephone cash speed-up offer grant the same length.
                int speedUpTime = TDTelephoneConfigTable.GetValue((int)TelephonePanel.RewardType.CashSpeedUp);
                TSingleton<GameConfig>.S.StartMoneySpeedUp(speedUpTime);
                HideSelfWithAnim();
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            // Closing waits until the hide animation ends, so the panel stays visible while it
            // animates out.
            CloseSelfPanel();
        }

    }
}
