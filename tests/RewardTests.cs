using System.Collections.Generic;
using Qarth;
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    [Fact]
    public void LevelUp_PaysSpeedTimesTheReward_AndTheAdPaysItsRate()
    {
        // The fixture starts the player at 1000 coins, so the 300 reward leaves 1300.
        LevelUpPanel levelUp = Open<LevelUpPanel>(UIID.LevelUpPanel);
        Assert.Equal("300", Text(levelUp, "m_MoneyText"));
        Click(levelUp, "m_GetMoneyBtn");
        Wait(1);
        Assert.Equal("1300", Player.GetCoinNum().ToString());
        Assert.Null(Find(UIID.LevelUpPanel));

        levelUp = Open<LevelUpPanel>(UIID.LevelUpPanel);
        // The ad rate is picked at random in 3..8, so expected values are built from the rate read
        // back. For example, a rate of 5 gives 1300 + 5 * 300 = 2800.
        int rate = Get<int>(levelUp, "m_MoneyScale");
        Assert.InRange(rate, 3, 8);
        Assert.Equal("x" + rate, Text(levelUp, "m_RateText"));
        Click(levelUp, "m_AdUpgradeButton");
        Wait(1);
        Assert.Equal((1300 + rate * 300).ToString(), Player.GetCoinNum().ToString());
    }

    [Fact]
    public void TreasureBox_PaysCoinsAtARandomRate_OrDiamondsAtThreeOnEveryFourthLevel()
    {
        TreasureBoxPanel box = Open<TreasureBoxPanel>(UIID.TreasureBoxPanel);
        Assert.InRange(Get<int>(box, "m_MoneyScale"), 3, 8);
        Assert.Equal("300", Text(box, "m_MoneyText"));
        Click(box, "m_GetMoneyBtn");
        Wait(1);
        Assert.Equal("1300", Player.GetCoinNum().ToString());

        // On a level that is a multiple of four, the box pays diamonds at a fixed x3 instead of
        // coins.
        Player.level = 4;
        box = Open<TreasureBoxPanel>(UIID.TreasureBoxPanel);
        int diamonds = Get<int>(box, "m_DiamondNum");
        Assert.InRange(diamonds, 6, 10);
        Assert.Equal("x3", Text(box, "m_RateText"));
        AdsMgrExtend.S.adsReady = false;
        // The label only updates on the next frame after the ad state changes.
        Frame();
        Assert.Equal("Loading ad...", Text(box, "m_RateMoneyText"));
        AdsMgrExtend.S.adsReady = true;
        Frame();
        Click(box, "m_AdUpgradeButton");
        Wait(1);
        // The fixture starts at 50 diamonds, and coins stay at 1300.
        Assert.Equal(50 + 3 * diamonds, Player.GetDiamondNum());
        Assert.Equal("1300", Player.GetCoinNum().ToString());
    }

    [Fact]
    public void Telephone_DiamondsByAdCountAsAnAnsweredCall_AndClosingSendsTheClosedEvent()
    {
        List<object> closed = Record(EventID.OnTelephonePanelClosed);
        TelephonePanel call = OpenCall(TelephonePanel.RewardType.InstantDiamond);
        // OpenCall may already have closed calls of other reward types, so only the close under
        // test is counted.
        closed.Clear();
        Assert.Equal("+5", Text(call, "m_RewardNumText"));
        AdsMgrExtend.S.adsReady = false;
        Frame();
        Assert.Equal("Loading ad...", Text(call, "m_GetText"));
        Assert.False(Get<Button>(call, "m_AdGetBtn").interactable);

        AdsMgrExtend.S.adsReady = true;
        Frame();
        Click(call, "m_AdGetBtn");
        Wait(1);
        Assert.Equal(55, Player.GetDiamondNum());
        Assert.Equal(1, GameDataMgr.S.GetMissionData().answeredCallCount);
        Assert.Null(Find(UIID.TelephonePanel));
        Assert.Single(closed);
    }

    [Fact]
    public void Telephone_UnderTheTutorialTest_OffersPlainCashOrFourTimesItByAd()
    {
        Restart(() => RemoteConfigMgr.S.SetValue("tutorial_change", "1"));
        Open<TelephonePanel>(UIID.TelephonePanel);
        // "+1.20K" is four times the 300 cash: 1200.
        TelephonePanel call = Open<TelephonePanel>(UIID.TelephonePanel);
        Assert.True(Get<UnityEngine.Transform>(call, "m_ABTestBtnObj").gameObject.activeSelf);
        Assert.Equal("+300", Text(call, "m_GetCashText"));
        Assert.Equal("+1.20K", Text(call, "m_AdGetCashText"));
        Click(call, "m_GetCashBtn");
        Wait(1);
        Assert.Equal("1300", Player.GetCoinNum().ToString());
        // Plain cash does not count as an answered call, but the ad cash does: 1300 + 1200 = 2500.
        Assert.Equal(0, GameDataMgr.S.GetMissionData().answeredCallCount);
        Assert.Null(Find(UIID.TelephonePanel));

        call = Open<TelephonePanel>(UIID.TelephonePanel);
        Click(call, "m_ADGetMoneyBtn");
        Wait(1);
        Assert.Equal("2500", Player.GetCoinNum().ToString());
        Assert.Equal(1, GameDataMgr.S.GetMissionData().answeredCallCount);
    }

    [Fact]
    public void SpeedUp_AdDoublesTheCoinSpeedForItsSeconds_AndTheOpenPanelCountsDown()
    {
        SpeedUpPanel speedUp = Open<SpeedUpPanel>(UIID.SpeedUpPanel);
        AdsMgrExtend.S.adsReady = false;
        Click(speedUp, "m_AdGetBtn");
        // With no ad ready, the click starts nothing.
        Assert.False(GameConfig.S.isMoneySpeedUp);

        AdsMgrExtend.S.adsReady = true;
        Click(speedUp, "m_AdGetBtn");
        Assert.Equal("20", GameDataMgr.S.GetBlockData().GetTotalCoinIncreaseSpeed().ToString());
        Wait(0.5f);
        Assert.Null(Find(UIID.SpeedUpPanel));

        speedUp = Open<SpeedUpPanel>(UIID.SpeedUpPanel);
        Wait(1);
        // One second into the countdown shows 4:59, so the boost lasts 300 seconds. After 299 more
        // seconds the speed drops back from 20 to 10.
        Assert.Equal("00:04:59", Text(speedUp, "m_CountDownText"));
        Wait(299);
        Assert.Equal("10", GameDataMgr.S.GetBlockData().GetTotalCoinIncreaseSpeed().ToString());
    }

    [Fact]
    public void SpeedUp_AStartAddsToTheRunningCountdown_WithOneStartAndOneEnd()
    {
        List<object> started = Record(EventID.OnMoneySpeedUp);
        List<object> left = Record(EventID.OnRefreshSpeedUpTime);
        List<object> ended = Record(EventID.OnMoneySpeedDown);
        GameConfig.S.StartMoneySpeedUp(3);
        Wait(1);
        // This adds 3 seconds to the 2 left, so the countdown ends at 6 seconds. At 1 + 4.9
        // seconds it has not ended, and 0.2 seconds more passes it.
        GameConfig.S.StartMoneySpeedUp(3);
        Wait(4.9f);
        Assert.Empty(ended);
        Wait(0.2f);
        Assert.Single(started);
        Assert.Equal(new object[] { 2, 4, 3, 2, 1, 0 }, left);
        Assert.Single(ended);
    }

    /// <summary>
    /// Opens calls, a seed at a time, until one offers that reward.
    /// </summary>
    private static TelephonePanel OpenCall(TelephonePanel.RewardType type)
    {
        for (int seed = 0; ; seed++)
        {
            // Seeds start at 0, so each run sees the same calls. The loop only returns once some
            // seed gives that type.
            UnityEngine.Random.InitState(seed);
            TelephonePanel call = Open<TelephonePanel>(UIID.TelephonePanel);
            if (Get<TelephonePanel.RewardType>(call, "m_RewardType") == type)
            {
                return call;
            }
            // The unmatched call is closed before the next seed is tried.
            TMonoSingleton<UIMgr>.S.ClosePanel(call);
        }
    }
}
