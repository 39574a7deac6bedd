/*
 * Starts the game in a fixed order on Start and saves on quit. The save loads first so everything
 * opened afterwards reads player data, panels are registered before any is opened, and the input
 * and UI helpers are set up before the main panel appears.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The game's start, on the first scene's object: the save, the panels, the input and the main
    /// screen. The config tables load on their first use. On quit the game is saved.
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        private void Start()
        {
            TSingleton<GameDataMgr>.S.Load();
            // Each UIID is mapped to its panel class here; the main panel opened below is among
            // them.
            RegisterPanels();
            TMonoSingleton<InputMgr>.S.Init();
            TSingleton<UILoader>.S.Init();
            TMonoSingleton<UIMessageController>.S.Init();
            // MainGamePanel reads the boss data as it opens, which is why Load runs first.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainGamePanel);
        }

        private void RegisterPanels()
        {
            UIMgr uiMgr = TMonoSingleton<UIMgr>.S;
            uiMgr.RegisterPanel(UIID.MainGamePanel, typeof(MainGamePanel));
            uiMgr.RegisterPanel(UIID.UIParticalPanel, typeof(UIParticalPanel));
            uiMgr.RegisterPanel(UIID.LevelUpPanel, typeof(LevelUpPanel));
            uiMgr.RegisterPanel(UIID.BossFightPanel, typeof(BossFightPanel));
            uiMgr.RegisterPanel(UIID.BossFightOverPanel, typeof(BossFightOverPanel));
            uiMgr.RegisterPanel(UIID.TelephonePanel, typeof(TelephonePanel));
            uiMgr.RegisterPanel(UIID.TalentPanel, typeof(TalentPanel));
            uiMgr.RegisterPanel(UIID.TaskPanel, typeof(TaskPanel));
            uiMgr.RegisterPanel(UIID.TipPanel, typeof(TipPanel));
            uiMgr.RegisterPanel(UIID.GuideWordsPanel, typeof(GuideWordsPanel));
            uiMgr.RegisterPanel(UIID.UIClipPanel, typeof(UIClipPanel));
            uiMgr.RegisterPanel(UIID.TreasureBoxPanel, typeof(TreasureBoxPanel));
            uiMgr.RegisterPanel(UIID.SpeedUpPanel, typeof(SpeedUpPanel));
            uiMgr.RegisterPanel(UIID.BossBattlePanel, typeof(BossBattlePanel));
        }

        /// <summary>
        /// GameDataMgr.Save also stamps the time that the next Load turns into offline seconds.
        /// </summary>
        private void OnApplicationQuit()
        {
            TSingleton<GameDataMgr>.S.Save();
        }
    }
}
