/*
 * Wires the bottom bar's five buttons to their panels, each with a click sound and an analytics
 * event, and shows or hides the speed-up countdown from events. When the tutorial AB flag is set,
 * Update polls twice a second and enables or greys out the task and talent buttons depending on
 * how far the player has unlocked blocks. Init has to run first, because it sets the flags and
 * caches the button images that Update reads.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BottomUI : MonoBehaviour
    {
        [SerializeField] Button m_TalentBtn;
        [SerializeField] Button m_ShopBtn;
        [SerializeField] Button m_TaskBtn;
        [SerializeField] Button m_SettingBtn;
        [SerializeField] Button m_DoubleSpeedBtn;

        [SerializeField] Text m_DoubleSpeedCountText;
        int m_MoneySpeedUpTime;

        MissionData m_MissionData;

        /// <summary>
        /// Seconds between polls of the unlocked block.
        /// </summary>
        private float m_CheckTutorialInterval = 0.5f;
        /// <summary>
        /// Set from the AB test in Init; while it is false, Update never changes the task or talent
        /// buttons.
        /// </summary>
        private bool m_ShouldCheckTutorial;
        /// <summary>
        /// Stays false until Init, so Update does nothing before the images are cached.
        /// </summary>
        private bool m_StartCheckTutorial;
        private float m_CheckTutorialTime;
        /// <summary>
        /// Cached once in Init so that each poll avoids a GetComponent call.
        /// </summary>
        private Image m_TaskBtnImage;
        private Image m_TalentBtnImage;

        public void Init()
        {
            m_MissionData = TSingleton<GameDataMgr>.S.GetMissionData();
            m_TalentBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Main_ui_button_click");
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TalentPanel);
                // Talent and shop clicks log a second, button-specific event after the shared
                // click event.
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("TalentClick");
            });

            m_ShopBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Main_ui_button_click");
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ShopPanel);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShopClick");
            });
            m_TaskBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Main_ui_button_click");
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TaskPanel);
            });

            m_SettingBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Main_ui_button_click");
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SettingPanel);
            });

            m_DoubleSpeedBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Main_ui_button_click");
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SpeedUpPanel);
            });

            // The countdown stays hidden until an OnRefreshSpeedUpTime event supplies a time.
            m_DoubleSpeedCountText.gameObject.SetActive(false);

            TSingleton<EventSystem>.S.Register(EventID.OnMoneySpeedDown, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnRefreshSpeedUpTime, HandleEvent);

            m_ShouldCheckTutorial = AbTestActor.IsTutorialChanged();
            m_StartCheckTutorial = true;
            
            m_TaskBtnImage = m_TaskBtn.GetComponent<Image>();
            m_TalentBtnImage = m_TalentBtn.GetComponent<Image>();
        }

        private void Update()
        {
            if (m_ShouldCheckTutorial && m_StartCheckTutorial)
            {
                // Time builds up across frames, and the check runs once it passes 0.5 s; at 60 fps
                // that is about every 31 frames.
                m_CheckTutorialTime += Time.deltaTime;

                if (m_CheckTutorialTime > m_CheckTutorialInterval)
                {
                    m_CheckTutorialTime = 0;

                    int blockId = TSingleton<GameDataMgr>.S.GetBlockData().GetMaxUnlockedBlockId();

                    // Reaching the trigger block or any later one unlocks the task button.
                    bool canShowTaskBtn = blockId >= Define.TASK_TUTORIAL_TRIGGER_BLOCK_ID;
                    if (canShowTaskBtn)
                    {
                        // State and colour change only on a transition, so a poll that finds
                        // nothing new writes nothing.
                        if (!m_TaskBtn.enabled)
                        {
                            m_TaskBtn.enabled = true;
                            m_TaskBtnImage.color = Color.white;
                        }
                    }
                    else
                    {
                        if (m_TaskBtn.enabled)
                        {
                            m_TaskBtn.enabled = false;
                            m_TaskBtnImage.color = Color.grey;
                        }
                    }

                    // The talent button follows the same rule with its own trigger block.
                    bool canShowTalentBtn = blockId >= Define.TALENT_TUTORIAL_TRIGGER_BLOCK_ID;
                    if (canShowTalentBtn)
                    {
                        if (!m_TalentBtn.enabled)
                        {
                            m_TalentBtn.enabled = true;
                            m_TalentBtnImage.color = Color.white;
                        }
                    }
                    else
                    {
                        if (m_TalentBtn.enabled)
                        {
                            m_TalentBtn.enabled = false;
                            m_TalentBtnImage.color = Color.grey;
                        }
                    }
                }
            }
        }


        void HandleEvent(int id, params object[] param)
        {
            EventID eventID = (EventID) id;

            switch (eventID)
            {
                case EventID.OnMoneySpeedDown:
                    // Hides the countdown when the speed-up ends.
                    m_DoubleSpeedCountText.gameObject.SetActive(false);
                    break;
                case EventID.OnRefreshSpeedUpTime:
                    // param[0] carries the seconds left as an int, which GetCountDownBySum formats
                    // for display.
                    int countDownSum = (int) param[0];
                    m_DoubleSpeedCountText.gameObject.SetActive(true);
                    m_DoubleSpeedCountText.text = TSingleton<DigitMgr>.S.GetCountDownBySum(countDownSum);
                    break;
            }
        }
    }
}
