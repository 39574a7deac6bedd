/*
 * Runs the boss features end to end under xUnit through the GameTest base: unlocking a boss item
 * with coins, diamonds and ads, the tap fight and its timer, the result panel's payouts, and the
 * wheel battle. Each test opens a view and then drives it through GameTest helpers that take a
 * field name (Click, Text, Get) and through EventSystem events. Wait and Frame let game time pass
 * between steps, and the asserts show Wait counts in seconds: the one-hour fight reads 3598 after
 * Wait(2). Record gathers the payloads of one event for later checks.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Qarth;
using Spine.Unity;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    [Fact]
    public void BossItem_UnlockStartsAFightThatTheDiamondsEnd_AndTheFinalUnlockKillsTheBoss()
    {
        BossItemView boss = Boss(1);
        Assert.Equal("500", Text(boss, "m_UnlockText"));
        Assert.Equal("01:00:00", Text(boss, "m_UnlockBtnTotalTimeText"));
        EventSystem.S.Send(EventID.OnBlockUnlocked);
        EventSystem.S.Send(EventID.OnBlockUnlocked);
        Click(boss, "m_UnlockBtn");
        // Coins start at 1000, as the result test shows, so paying the 500 cost leaves 500.
        Assert.Equal("500", Player.GetCoinNum().ToString());
        Wait(2);
        // 3600 - 2 = 3598 seconds left, shown as 00:59:58.
        Assert.Equal(3598, Bosses.GetProgressTime(1));
        Assert.Equal("00:59:58", Text(boss, "m_FightProgressText"));
        Assert.Equal("29", Text(boss, "m_DiamondUnlockText"));

        Click(boss, "m_DiamondUnlockBtn");
        // Spending the 29 diamonds shown leaves 21, and the fight ends within the next second, so
        // the final unlock button appears.
        Assert.Equal(21, Player.GetDiamondNum());
        Wait(1);
        Assert.True(Get<Button>(boss, "m_FinalUnlockBtn").gameObject.activeSelf);

        List<object> dead = Record(EventID.OnBossDead);
        Click(boss, "m_FinalUnlockBtn");
        Assert.True(Bosses.IsBossKilled(1));
        Assert.False(Bosses.IsFightingBoss(1));
        Wait(1.1f);
        // Uses the UnityEngine.Object == overload, which is true once the view has been destroyed,
        // about a second after the final unlock.
        Assert.True(boss == null);
        Assert.Single(dead);
    }

    [Fact]
    public void BossItem_AdHalvesAFightAboveHalfAnHour_AndEndsOneAtOrBelowIt_WhileUnlockNeedsMoreCoinsThanTheCost()
    {
        BossItemView boss = Boss(1);
        Player.AddCoinNum(-500);
        // 1000 - 500 = 500 coins only equal the cost, which is not enough; 501 enables the button.
        Assert.False(Get<Button>(boss, "m_UnlockBtn").enabled);
        Player.AddCoinNum(1);
        Assert.True(Get<Button>(boss, "m_UnlockBtn").enabled);

        Click(boss, "m_UnlockBtn");
        Wait(1);
        // With no ad ready the click changes nothing: 3600 - 1 - 1 = 3598 after the two waits.
        AdsMgrExtend.S.adsReady = false;
        Click(boss, "m_WatchADBtn");
        Wait(1);
        Assert.Equal(3598, Bosses.GetProgressTime(1));

        AdsMgrExtend.S.adsReady = true;
        Click(boss, "m_WatchADBtn");
        // The ad halves 3598 to 1799, and the diamond price falls from 29 to 14 with it.
        Assert.Equal("14", Text(boss, "m_DiamondUnlockText"));
        Assert.Equal("-00:30:00", Text(boss, "m_WatchADBtnText"));
        Wait(1);
        Assert.Equal(1799 - 1, Bosses.GetProgressTime(1));

        // 1799 - 1 = 1798 is at or below half an hour (1800), so this ad ends the fight instead of
        // halving it.
        Click(boss, "m_WatchADBtn");
        Wait(1);
        Assert.True(Get<Button>(boss, "m_FinalUnlockBtn").gameObject.activeSelf);
    }

    [Fact]
    public void TapFight_TouchesHitTheBossUntilTheResultOpensAsAWin()
    {
        BossFightPanel fight = Open<BossFightPanel>(UIID.BossFightPanel, 1);
        EasyTouch.Touch();
        Frame();
        // Each touch takes 100 of the boss's 1000 HP, so one touch leaves 900 and a fill of 0.9,
        // and fires one bullet.
        Assert.Equal("900/1000", Text(fight, "m_BossHPValue"));
        Assert.Equal(0.9f, Get<Image>(fight, "m_HpImage").fillAmount);
        Assert.Single(Get<List<GameObject>>(fight, "m_BulletList"));
        Spine.AnimationState gun = Get<SkeletonGraphic>(fight, "m_GunSkeletonGraphic").AnimationState;
        Assert.Equal("attack", gun.GetCurrent(0).Animation.Name);
        // The gun plays attack for the touch and is back to idle within 0.3 seconds.
        Wait(0.3f);
        Assert.Equal("idle", gun.GetCurrent(0).Animation.Name);

        // Nine more touches take the remaining 900 HP, and the result opens as a win for boss 1
        // without any Frame call in between.
        for (int i = 0; i < 9; i++)
        {
            EasyTouch.Touch();
        }
        Assert.True(Get<bool>(Find(UIID.BossFightOverPanel), "m_Win"));
        Assert.Equal(1, Get<int>(Find(UIID.BossFightOverPanel), "m_BossId"));
    }

    [Fact]
    public void TapFight_TimeOutOpensALoss_RestartRunsTheTimerAgain_AndTheClosedEventClosesIt()
    {
        BossFightPanel fight = Open<BossFightPanel>(UIID.BossFightPanel, 1);
        // Waiting 20.1 seconds just passes the fight's time limit, so the result opens as a loss;
        // a touch afterwards does no damage.
        Wait(20.1f);
        Assert.False(Get<bool>(Find(UIID.BossFightOverPanel), "m_Win"));
        EasyTouch.Touch();
        Assert.Equal("1000/1000", Text(fight, "m_BossHPValue"));

        EventSystem.S.Send(EventID.OnFightBossRestart);
        Wait(1);
        // The restart refills the timer: one second later its fill lies between 0.5 and 0.99.
        Assert.InRange(Get<Image>(fight, "m_TimerImage").fillAmount, 0.5f, 0.99f);
        EventSystem.S.Send(EventID.OnBossFightOverPanelClosed, 1, false);
        Assert.Null(Find(UIID.BossFightPanel));
        // Closing must also unregister the fight from the input manager's observers.
        Assert.Empty(Get<List<IInputObserver>>(InputMgr.S, "m_Observers"));
    }

    [Fact]
    public void TapFight_OpenedWithoutAnId_SetsNothingUp()
    {
        BossFightPanel fight = Open<BossFightPanel>(UIID.BossFightPanel);
        EasyTouch.Touch();
        // Thirty seconds is past the time limit, yet no result opens and the HP text stays empty.
        Wait(30);
        Assert.Equal("", Text(fight, "m_BossHPValue"));
        Assert.Null(Find(UIID.BossFightOverPanel));
    }

    [Fact]
    public void Result_WinPaysTheBonusAfterTheTrail_ClosesTheFight_AndKillsTheBoss()
    {
        Open<BossFightPanel>(UIID.BossFightPanel, 1);
        // The third argument is the win flag (false gives LOSE below) and the fourth is the boss
        // id.
        AbstractPanel result = TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, true, 1);
        int rate = Get<int>(result, "m_Rate");
        // The bonus rate is random from 2 to 8, and the bonus is rate × 300: a rate of 5 gives
        // 1500.
        Assert.InRange(rate, 2, 8);
        Assert.Equal("300", Text(result, "m_MoneyText"));
        Assert.Equal("+" + StringHelper.FormatBigMoney(rate * 300), Text(result, "m_RateMoneyText"));

        Click(result, "m_AdRateBtn");
        // Nothing is paid on the click itself; a second later the ad button has paid rate × 300
        // only, without the base 300.
        Assert.Equal("1000", Player.GetCoinNum().ToString());
        Wait(1);
        Assert.Equal((1000 + rate * 300).ToString(), Player.GetCoinNum().ToString());
        Assert.Null(Find(UIID.BossFightOverPanel));
        Assert.Null(Find(UIID.BossFightPanel));
        Assert.True(Bosses.IsBossKilled(1));

        // Even when the panel is opened twice in a row, the money button pays the plain 300 once:
        // 1300 + rate × 300.
        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, true, 1);
        result = TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, true, 1);
        Click(result, "m_MoneyBtn");
        Wait(1);
        Assert.Equal((1300 + rate * 300).ToString(), Player.GetCoinNum().ToString());
    }

    [Fact]
    public void Result_LoseRevivesWithoutTheClosedEvent_OrClosesWithIt()
    {
        Open<BossFightPanel>(UIID.BossFightPanel, 1);
        List<object> closed = Record(EventID.OnBossFightOverPanelClosed);
        AbstractPanel result = TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, false, 1);
        Assert.Equal("LOSE", Text(result, "m_TitleText"));
        Click(result, "m_AdRetryBtn");
        Wait(0.5f);
        // A retry through the ad keeps the fight open and sends no closed event.
        Assert.Empty(closed);
        Assert.NotNull(Find(UIID.BossFightPanel));

        result = TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BossFightOverPanel, null, false, 1);
        Click(result, "m_CloseBtn");
        Wait(0.5f);
        // Closing sends the event once with boss id 1, closes the fight and leaves the boss alive.
        Assert.Equal(new object[] { 1 }, closed);
        Assert.Null(Find(UIID.BossFightPanel));
        Assert.False(Bosses.IsBossKilled(1));
    }

    [Fact]
    public void WheelBattle_ABulletAddsAnAttack_ElsewhereStartsTheTurns_UntilOneSideFalls()
    {
        BossBattlePanel battle = Open<BossBattlePanel>(UIID.BossBattlePanel, 1);
        Wait(1.1f);
        Turntable wheel = Get<Turntable>(battle, "m_Turntabele");
        // A slot with a bullet adds one attack; an empty slot then starts the turns.
        Choose(battle, wheel, true);
        Assert.Equal("1", Text(battle, "m_AtkCountText"));
        Choose(battle, wheel, false);
        Wait(3);
        // The one collected attack takes 50 of the boss's 1000 HP.
        Assert.Equal("950", Text(battle, "m_BossHp"));
        Assert.Equal(19, battle.GetComponentsInChildren<BossFellow>().Length);
        Wait(30);
        Assert.Null(Find(UIID.BossBattlePanel));
        // The turns go on until the player's HP reaches 0, which closes the panel with the boss at
        // 800.
        Assert.Equal("0", Text(battle, "m_UserHp"));
        Assert.Equal("800", Text(battle, "m_BossHp"));
    }

    [Fact]
    public void WheelBattle_WithNoAttackCollected_OnlyTheBossAttacks()
    {
        BossBattlePanel battle = Open<BossBattlePanel>(UIID.BossBattlePanel, 1);
        Wait(1.1f);
        Choose(battle, Get<Turntable>(battle, "m_Turntabele"), false);
        float timeLeft = Get<Image>(battle, "m_TimerImage").fillAmount;
        // The choose button stays locked while the turns run, and the timer fill does not move.
        Assert.False(Get<Button>(battle, "m_ChooseButton").interactable);
        Wait(3);
        // Only the boss attacks, and three seconds later the player's HP is 70.
        Assert.Equal("70", Text(battle, "m_UserHp"));
        Assert.Equal(timeLeft, Get<Image>(battle, "m_TimerImage").fillAmount);
        Wait(10);
        Assert.Null(Find(UIID.BossBattlePanel));
        Assert.Equal("1000", Text(battle, "m_BossHp"));
    }

    [Fact]
    public void Wheel_MapsTheAngleToItsSlot_AndRefillsOnceEveryBulletIsUsed()
    {
        BossBattlePanel battle = Open<BossBattlePanel>(UIID.BossBattlePanel, 1);
        Wait(1.1f);
        Turntable wheel = Get<Turntable>(battle, "m_Turntabele");
        bool[] slots = Get<bool[]>(wheel, "m_ItemTableList");
        // The wheel starts with bullets in three of its eight slots.
        Assert.Equal(3, System.Array.FindAll(slots, s => s).Length);

        System.Array.Clear(slots);
        slots[7] = true;
        slots[1] = true;
        // 200° lies in sector 4 (180–225°), which maps to slot 7, and the check uses up that
        // bullet.
        wheel.transform.localEulerAngles = new Vector3(0, 0, 200);
        Assert.True(wheel.CheckCurrentSelect());
        Assert.False(slots[7]);
        wheel.transform.localEulerAngles = new Vector3(0, 0, 100);
        // 100° lies in sector 2, which is slot 1; using that last bullet refills the wheel to
        // three.
        Assert.True(wheel.CheckCurrentSelect());
        Assert.Equal(3, System.Array.FindAll(slots, s => s).Length);
    }

    /// <summary>
    /// Turns the wheel to a slot with or without a bullet and presses choose.
    /// </summary>
    private static void Choose(BossBattlePanel battle, Turntable wheel, bool bullet)
    {
        // IndexOf picks the first slot holding a bullet, or the first empty slot when bullet is
        // false.
        int slot = System.Array.IndexOf(Get<bool[]>(wheel, "m_ItemTableList"), bullet);
        // Sectors run opposite to slots: slots 0–3 map to sectors 3–0 and slots 4–7 to sectors
        // 7–4, so slot 1 gives sector 2 and slot 7 gives sector 4.
        int sector = slot <= 3 ? 3 - slot : 11 - slot;
        // Each sector spans 45°, and the extra 20° keeps the angle off a boundary: sector 2 gives
        // 110°.
        wheel.transform.localEulerAngles = new Vector3(0, 0, sector * 45 + 20);
        Get<Button>(battle, "m_ChooseButton").onClick.Invoke();
    }
}
