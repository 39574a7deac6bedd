using System.Collections.Generic;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void Talents_DiamondUpgradeRaisesTheLevel_TooFewDisablesIt_AndMoneyIsNeverPaid()
    {
        TalentPanel panel = Open<TalentPanel>(UIID.TalentPanel);
        TalentItem[] items = panel.GetComponentsInChildren<TalentItem>();
        Assert.Equal("Income +5%", Text(items[0], "m_DescriptionText"));
        Assert.Equal("5", Text(items[0], "m_MoneyText"));

        Click(items[0], "m_BuyBtn");
        Assert.Equal(45, Player.GetDiamondNum());
        Assert.Equal("45", Text(panel, "m_DiamondText"));
        Assert.Equal("2", Text(items[0], "m_LevelNumText"));
        Assert.Equal("Income +10%", Text(items[0], "m_DescriptionText"));
        Assert.Equal(1 / 9f, Get<Image>(items[0], "m_ProgressBar").fillAmount);
        GameDataMgr.S.GetTalentData().GetTalentData(1).OnUpgrade();
        Assert.Equal("3", Text(items[0], "m_LevelNumText"));

        Player.AddDiamondNum(-36);
        Assert.False(Get<Button>(items[0], "m_BuyBtn").enabled);
        Assert.False(Get<Button>(items[1], "m_BuyBtn").enabled);

        Assert.Equal("$1.99", Text(items[2], "m_MoneyText"));
        string log = Log(() => Click(items[2], "m_BuyBtn"));
        Assert.Contains("p7 not paid", log);
        Assert.Equal(0, GameDataMgr.S.GetTalentData().GetTalentData(3).level);
    }

    [Fact]
    public void Missions_ConfirmPaysTheDiamondsAfterTheTrail_ThenShowsTheNext_UntilAllAreComplete()
    {
        TaskPanel panel = Open<TaskPanel>(UIID.TaskPanel);
        Assert.Equal("Hold 500 coins", Text(panel, "m_TaskDescribeText"));
        Assert.Equal("100.0%", Text(panel, "m_ProgressText"));
        Click(panel, "m_ConfirmBtn");
        Assert.Equal(50, Player.GetDiamondNum());
        Wait(0.6f);
        Assert.Equal(55, Player.GetDiamondNum());
        Assert.Equal("On the Line", Text(panel, "m_TitleText"));
        Assert.False(Get<Button>(panel, "m_ConfirmBtn").interactable);

        GameDataMgr.S.GetMissionData().OnPhoneAnswered();
        Assert.Equal(1f, TSingleton<MissionMgr>.S.GetCurMissionItem().percent);
        GameDataMgr.S.GetMissionData().OnMissionDone(3);
        Assert.Equal(2, TSingleton<MissionMgr>.S.GetCurMissionItem().id);
        foreach (TDMissionConfigTable.MissionItem mission in TDMissionConfigTable.missions.Skip(1))
        {
            GameDataMgr.S.GetMissionData().OnMissionDone(mission.id);
        }
        Click(panel, "m_CloseBtn");
        Wait(0.5f);
        panel = Open<TaskPanel>(UIID.TaskPanel);
        Assert.False(Get<GameObject>(panel, "m_TaskBody").activeSelf);
        Assert.Equal("ALL MISSIONS COMPLETED,CONGRATULATE !", Text(panel, "m_AllCompleteText"));
    }

    [Fact]
    public void Missions_ProgressFollowsTheGameForEachType()
    {
        Player.AddCoinNum(-750);
        Assert.Equal(0.5f, TSingleton<MissionMgr>.S.GetCurMissionItem().percent);
        TDMissionConfigTable.MissionItem skill = TDMissionConfigTable.missions.First(m => m.type == MissionType.UpgradeSkill);
        GameDataMgr.S.GetTalentData().GetTalentData(1).OnUpgrade();
        GameDataMgr.S.GetTalentData().GetTalentData(2).OnUpgrade();
        Assert.Equal(2 / 3f, skill.percent);
        TDMissionConfigTable.MissionItem boss = TDMissionConfigTable.missions.First(m => m.type == MissionType.DefeatBoss);
        Assert.Equal(0f, boss.percent);
        Bosses.OnBossKilled(1);
        Assert.Equal(1f, boss.percent);
        Assert.Equal(0.1f, TDMissionConfigTable.missions.First(m => m.type == MissionType.AreaLv).percent);
        Assert.Equal(0.5f, TDMissionConfigTable.missions.First(m => m.type == MissionType.UnlockArea).percent);
    }

    [Fact]
    public void CargoTip_ShowsTheBlock_KeepsItWhenOpenedWithoutAnId_AndSendsItOnClose()
    {
        List<object> closed = Record(EventID.OnCargoPanelClose);
        TipPanel tip = Open<TipPanel>(UIID.TipPanel, 2);
        Assert.Equal("Cargo: barrels of wine", Text(tip, "m_DescribeText"));
        Assert.Equal("cargo_2", Get<Image>(tip, "m_TipImg").sprite.name);

        Open<TipPanel>(UIID.TipPanel);
        Assert.Equal("Cargo: barrels of wine", Text(tip, "m_DescribeText"));
        tip.CloseSelfPanel();
        Assert.Equal(new object[] { 2 }, closed);
    }

    [Fact]
    public void GuideWords_ShowsTheText_TheMask_AndSlidesTheBubble()
    {
        GuideWordsPanel guide = Open<GuideWordsPanel>(UIID.GuideWordsPanel, "true", "Guide_Welcome");
        Assert.Equal("Welcome, boss! Tap the boss to start.", Text(guide, "m_DisText"));
        Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(EngineUI.MaskPanel));
        Wait(0.4f);
        Assert.Equal(-144, Get<Transform>(guide, "m_Body").localPosition.x, 3);
    }

    [Fact]
    public void ClipHighlight_TheHoleClosesOnTheTarget()
    {
        GameObject target = new GameObject("target");
        target.transform.position = new Vector3(50, 20, 0);
        UIClipPanel clip = Open<UIClipPanel>(UIID.UIClipPanel, target.transform, 0.5f, new Vector3(3, 3, 1));
        UIClipImage image = clip.GetComponentInChildren<UIClipImage>();
        Assert.InRange(image.clipRect.width, 280, 300);
        Wait(0.6f);
        Assert.Equal(new Rect(0, -30, 100, 100), image.clipRect);
    }

    [Fact]
    public void ParticlePanel_Opens()
    {
        Assert.NotNull(Open<UIParticalPanel>(UIID.UIParticalPanel));
        Assert.Same(Find(UIID.UIParticalPanel), TMonoSingleton<UIMgr>.S.openPanels[0]);
    }
}
