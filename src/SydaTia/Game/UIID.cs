/*
 * Panel identifiers stored as bytes, from 0 for LogPanel through 23 for BossBattlePanel.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// A byte base allows at most 256 values, 0 to 255.
    /// </summary>
    public enum UIID : byte
    {
        LogPanel,
        LogoPanel,
        MainGamePanel,
        PopSuperUpgradePanel,
        PopUpgradePanel,
        PopResetPanel,
        OfflinePanel,
        UIParticalPanel,
        LevelUpPanel,
        BossFightPanel,
        BossFightOverPanel,
        TelephonePanel,
        TalentPanel,
        ShopPanel,
        TaskPanel,
        SettingPanel,
        TipPanel,
        GuideWordsPanel,
        UIClipPanel,
        SkipGuidePanel,
        TreasureBoxPanel,
        SpeedUpPanel,
        MapPanel,
        BossBattlePanel,
    }
}
