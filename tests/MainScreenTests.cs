using System;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainScreenTests : GameTest
{
    [Fact]
    public void Start_OpensTheMainScreen_AndQuitSavesTheGame()
    {
        Assert.Equal(3, Find(UIID.MainGamePanel).GetComponentsInChildren<BossItemView>().Length);
        Assert.Contains(Host.sceneObjects, go => go.name == "UIMessageController");
        Assert.Equal("1000", Player.GetCoinNum().ToString());

        Player.AddCoinNum(234);
        Player.AddDiamondNum(-8);
        Bosses.OnBossKilled(2);
        Bosses.SetFightBossProgress(1, 100);
        Host.Quit();
        Restart();

        Assert.Equal("1234", Player.GetCoinNum().ToString());
        Assert.Equal(42, Player.GetDiamondNum());
        Assert.True(Bosses.IsFightingBoss(1));
        Assert.Equal(new[] { "Boss1", "Boss3" }, Find(UIID.MainGamePanel).GetComponentsInChildren<BossItemView>().Select(b => b.name));
    }

    [Fact]
    public void BottomBar_OpensItsPanels_AndShowsTheSpeedUpCountdown()
    {
        BottomUI bottom = Get<BottomUI>(Find(UIID.MainGamePanel), "m_BottomUI");
        Click(bottom, "m_TalentBtn");
        Click(bottom, "m_TaskBtn");
        Click(bottom, "m_DoubleSpeedBtn");
        Assert.NotNull(Find(UIID.TalentPanel));
        Assert.NotNull(Find(UIID.TaskPanel));
        Assert.NotNull(Find(UIID.SpeedUpPanel));

        string log = Log(() =>
        {
            Click(bottom, "m_ShopBtn");
            Click(bottom, "m_SettingBtn");
        });
        Assert.Contains("[E] UIMgr: no panel is registered for ShopPanel", log);
        Assert.Contains("[E] UIMgr: no panel is registered for SettingPanel", log);

        Text countDown = Get<Text>(bottom, "m_DoubleSpeedCountText");
        Assert.False(countDown.gameObject.activeSelf);
        EventSystem.S.Send(EventID.OnRefreshSpeedUpTime, 65);
        Assert.True(countDown.gameObject.activeSelf);
        Assert.Equal("00:01:05", countDown.text);
        EventSystem.S.Send(EventID.OnMoneySpeedDown);
        Assert.False(countDown.gameObject.activeSelf);
    }

    [Fact]
    public void BottomBar_UnderTheTutorialTest_DisablesTaskAndTalentBelowTheirTriggerBlocks()
    {
        void TutorialOn() => RemoteConfigMgr.S.SetValue("tutorial_change", "1");
        Restart(TutorialOn);
        Wait(0.6f);
        BottomUI bottom = Get<BottomUI>(Find(UIID.MainGamePanel), "m_BottomUI");
        Assert.False(Get<Button>(bottom, "m_TaskBtn").enabled);
        Assert.False(Get<Button>(bottom, "m_TalentBtn").enabled);
        Assert.Equal(Color.grey, Get<Button>(bottom, "m_TalentBtn").GetComponent<Image>().color);

        QuitAndEditSave(save => save["block"]["m_BlockLevels"]["2"] = 1);
        Restart(TutorialOn);
        Wait(0.6f);
        bottom = Get<BottomUI>(Find(UIID.MainGamePanel), "m_BottomUI");
        Assert.False(Get<Button>(bottom, "m_TaskBtn").enabled);
        Assert.True(Get<Button>(bottom, "m_TalentBtn").enabled);
        Assert.Equal(Color.white, Get<Button>(bottom, "m_TalentBtn").GetComponent<Image>().color);
    }

    [Fact]
    public void Save_ResumesAFightLessTheOfflineTime_AndOneThatRanOutEndsAtOnce()
    {
        Bosses.SetFightBossProgress(1, 3000);
        QuitAndEditSave(save => save["saveTime"] = DateTime.Now.AddSeconds(-100));
        Restart();
        Assert.InRange(GameplayMgr.S.offlineTime, 100, 101);
        Assert.Equal("00:48:20", Text(Boss(1), "m_FightProgressText"));
        Assert.Equal(2900, Bosses.GetProgressTime(1));

        Bosses.SetFightBossProgress(1, 50);
        QuitAndEditSave(save => save["saveTime"] = DateTime.Now.AddSeconds(-100));
        Restart();
        Button finalUnlock = Get<Button>(Boss(1), "m_FinalUnlockBtn");
        Assert.False(finalUnlock.gameObject.activeSelf);
        Wait(1.1f);
        Assert.True(finalUnlock.gameObject.activeSelf);
        Assert.Equal(0, Bosses.GetProgressTime(1));
    }
}
