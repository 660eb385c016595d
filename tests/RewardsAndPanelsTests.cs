/*
 * Checks the top-bar reward buttons, the pause panel and the daily try-on offer by driving the
 * game with Play's script commands, then reading on-screen text, the engine time scale, game state
 * and saved prefs. Each test starts with Play.Start and taps through Panel_Open before anything
 * else. The Do calls must stay in order, because each one acts on the screen the previous one
 * left. Ball reads where a flying ball is, so the pause test can tell whether play is frozen.
 */
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class RewardsAndPanelsTests
{
    [Fact]
    public void TopBarVideosCreditFiveGoldAndUpToThreeBallsTheFirstOneFree()
    {
        Play.Start();
        // The 4.5-second wait matters: StartTests shows the watch buttons hidden at first and
        // visible only after about 3 seconds.
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 4.5");
        // The gold video prints the rewarded-video line and adds 5 gold, shown both in the top bar
        // and in the say bubble.
        Assert.Contains("[ad] rewarded video", Play.Do("tap BtnPanel/watchGoldBtn"));
        Assert.Equal(5, Play.Gold());
        Assert.Equal("+5", Play.Text("Model_SayBubble/_num"));
        // The first ball reward prints no ad line, so it is free. It raises the ball count from X1
        // to X2 and leaves x2 rewards on the button.
        Assert.DoesNotContain("[ad]", Play.Do("tap BtnPanel/watchBtn"));
        Assert.Equal("X2", Play.Text("_ballNumber"));
        Assert.Equal("x2", Play.Text("watchTxtBtn"));
        // Each of the next two taps plays a video: X2 becomes X3 and then X4, while the button
        // counter goes from x2 down to x0.
        Assert.Contains("[ad] rewarded video", Play.Do("tap BtnPanel/watchBtn", "tap BtnPanel/watchBtn"));
        Assert.Equal("X4", Play.Text("_ballNumber"));
        Assert.Equal("x0", Play.Text("watchTxtBtn"));
        // With the counter at x0, a tap prints nothing at all and the ball count stays at X4.
        Assert.Equal("", Play.Do("tap BtnPanel/watchBtn"));
        Assert.Equal("X4", Play.Text("_ballNumber"));
    }

    /// <summary>
    /// Returns the position of the first active child of _ballContainer, or Vector3.zero when none
    /// is active.
    /// </summary>
    static Vector3 Ball()
    {
        Transform container = Host.Find("_ballContainer").transform;
        for (int i = 0; i < container.childCount; i++)
        {
            if (container.GetChild(i).gameObject.activeSelf) return container.GetChild(i).position;
        }
        return Vector3.zero;
    }

    [Fact]
    public void PauseStopsTheGameContinueGoesOnAndMainMenuStartsANewGame()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        Play.Turn();
        // The second shot is fired and the game is paused one second later, so a ball is still in
        // flight when Panel_Pause opens.
        Play.Do("wait 1.5", "shoot 360 900", "wait 1", "tap top/homeBtn", "wait 1");
        Assert.True(Play.Shown("Panel_Pause"));
        // Because the time scale is 0, the ball sampled below must be in exactly the same place
        // after another simulated second.
        Assert.Equal(0f, Time.timeScale);
        Vector3 ball = Ball();
        Play.Do("wait 1");
        Assert.Equal(ball, Ball());
        Play.Do("tap Panel_Pause/_continueBtn", "wait 1");
        Assert.False(Play.Shown("Panel_Pause"));
        Assert.NotEqual(ball, Ball());
        Play.Until(() => LogicGame.GetInstance().isStable);
        // Two shots have been taken, so the game is on turn 3.
        Assert.Equal(3, LogicGame.GetInstance().turn);
        // Main menu resets the game: turn 1, a single row, score 0 and an empty SaveTurnData_ID.
        Play.Do("tap top/homeBtn", "wait 1", "tap Panel_Pause/_mainMenuBtn", "wait 1");
        Assert.False(Play.Shown("Panel_Pause"));
        Assert.Equal(1, LogicGame.GetInstance().turn);
        Assert.Single(Play.Grid());
        Assert.Equal("0", Play.Text("mCurrentScoreTxt"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("SaveTurnData_ID"));
    }

    [Fact]
    public void TheSecondStartOfADayOffersTheNextItemForFiveSecondsAndATapTriesItOn()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 2");
        // The first start of the day offers nothing. The restart below counts as the second start.
        Assert.False(Play.Shown("Model_TryOn"));
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 2");
        Assert.True(Play.Shown("Model_TryOn"));
        Assert.True(Host.Find("Model_TryOn/cellList0").activeSelf);
        Assert.Equal("TRY ON (4)", Play.Text("Model_TryOn/countText"));
        Play.Do("tap Model_TryOn/btn", "wait 2");
        Assert.False(Play.Shown("Model_TryOn"));
        Assert.True(Host.Find("SkinBody/_list1").activeSelf);
        // Trying on item 1 shows skin list 1 and sets shootDelay to 0.08, the same value ShopTests
        // gets from equipping item 0.
        Assert.Equal(0.08f, (float)ItemManager.instance.shootDelay, 3);

        // A third start on the same day offers nothing, and the try-on does not last past a
        // restart: skin list 0 is back.
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 2");
        Assert.False(Play.Shown("Model_TryOn"));
        Assert.True(Host.Find("SkinBody/_list0").activeSelf);
        System.DateTime yesterday = System.DateTime.Now.AddDays(-1);
        // TRYON_ID is written as year-month-day without zero padding, to make the last offer look
        // a day old. Two starts follow, because the first start of a new day shows no offer.
        PlayerPrefs.SetString("TRYON_ID", yesterday.Year + "-" + yesterday.Month + "-" + yesterday.Day);
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 2", "restart", "tap Panel_Open/_confirmButtonImg", "wait 2");
        Assert.True(Play.Shown("Model_TryOn"));
        // Left untapped, the offer closes by itself within 6 seconds and leaves the skin
        // unchanged.
        Play.Do("wait 6");
        Assert.False(Play.Shown("Model_TryOn"));
        Assert.True(Host.Find("SkinBody/_list0").activeSelf);

        // With 0 gold the buy tap only switches to the packs tab. A paid pack, a switch back to
        // the items tab and a second buy then give ownership of item 0.
        Play.Do("tap top/shopBtn", "wait 1", "tap Panel_Shop/_tableList0/_itemList0/_buyBtn");
        AndroidManager.SetPaidForTests(true);
        Play.Do("tap Panel_Shop/_tableList1/_cellList1/_buyBtn", "tap Panel_Shop/_tableBtnList0", "tap Panel_Shop/_tableList0/_itemList0/_buyBtn");
        PlayerPrefs.SetString("TRYON_ID", yesterday.Year + "-" + yesterday.Month + "-" + yesterday.Day);
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 2", "restart", "tap Panel_Open/_confirmButtonImg", "wait 2");
        // Once item 0 is owned, the offer moves on to the next item, cell 1.
        Assert.True(Host.Find("Model_TryOn/cellList1").activeSelf);
        Play.Do("tap Model_TryOn/btn", "wait 2");
        // Trying on item 1 adds 2 balls, which takes X1 to X3.
        Assert.Equal("+2", Play.Text("Model_SayBubble/_num"));
        Assert.Equal("X3", Play.Text("_ballNumber"));
    }
}
