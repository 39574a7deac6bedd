/*
 * Event identifiers numbered implicitly from 0 in declared order, covering currency, blocks, boss
 * fights, guides, panels and speed-ups.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum EventID : int
    {
        /// <summary>
        /// Each value comes from the member's position, so inserting a member shifts every later
        /// one; OnAddCoinNum is 1 and OnUpdateLoadProgress is 39.
        /// </summary>
        OnLanguageTableSwitchFinish,

        OnAddCoinNum,
        OnAddDiamondNum,

        OnBlockReachMaxUpgradeLevel,
        OnBlockUpgraded,
        OnBlockReseted,

        OnPlayerLevelUp,

        OnBlockUnlocked,

        /// <summary>
        /// The boss fight members run from 8 at OnBossDead to 24 at OnFightBossRestart.
        /// </summary>
        OnBossDead,
        OnFightBossStart,
        OnFightBossEnd,
        OnMoneySpeedUp,
        OnMoneySpeedDown,
        OnExpSpeedUp,
        OnExpSpeedDown,
        OnUserFellowAtk,
        OnUserFellowIdle,
        OnBossFellowMove,
        OnBossFellowAtk,
        OnBossFellowIdle,
        OnUserFellowMove,
        OnBossAtkComplete,
        OnUserAtkComplete,
        OnBossFightOverPanelClosed,
        OnFightBossRestart,

        OnTalentUpgraded,

        OnGuideUpgrade,
        OnGuideSpeed,
        OnGuideUnlock,
        OnGuideReset,

        OnCargoPanelClose,
        OnTelephonePanelOpen,

        OnSuperUpgradeClose,
        OnPopUpgradeOpen,

        OnTelephonePanelClosed,

        OnLevelExpFull,
        OnUpgradeCostRefreshed,

        OnRefreshSpeedUpTime,
        OnBunnyGirlWaiting,
        OnUpdateLoadProgress,
    }
}
