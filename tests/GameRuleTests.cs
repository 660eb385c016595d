/*
 * These tests check single game rules directly. They cover hit geometry, shop states, trial
 * offers, the daily count of gold videos, when the rate prompt shows, scoring, item descriptions
 * and brick or pickup hits. Every test that needs game state calls Play.Start first, and the cell
 * tests also tap confirm and wait so that a board exists.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class HitTestRules
{
    [Fact]
    public void RectangleEdgeHitsButACornerHitsOnlyWithinTheRadius()
    {
        Vector3 box = Vector3.zero; // square from -1 to 1
        // The point is 0.5 beyond the right edge at x = 1, exactly the radius, and this still
        // counts as a hit. Circles that exactly touch do not hit.
        Assert.True(HitTest.CheckHitRect(box, 2f, new Vector3(1.5f, 0f, 0f), 0.5f));
        // Inside the box grown by r, but 0.4*sqrt(2) ≈ 0.57 from the corner (1,1).
        Assert.False(HitTest.CheckHitRect(box, 2f, new Vector3(1.4f, 1.4f, 0f), 0.5f));
        // (1.2, 1.2) is 0.2·√2 ≈ 0.28 from the corner (1, 1), which is within the 0.5 radius.
        Assert.True(HitTest.CheckHitRect(box, 2f, new Vector3(1.2f, 1.2f, 0f), 0.5f));
    }

    [Fact]
    public void CirclesHitWhenOverlappingButNotWhenExactlyTouching()
    {
        // The centres are 1.5 apart, less than the summed radii of 2.
        Assert.True(HitTest.CheckHitCircle(Vector3.zero, 1f, new Vector3(1.5f, 0f, 0f), 1f));
        // The centres are exactly 2 apart, equal to the summed radii, so this is no hit.
        Assert.False(HitTest.CheckHitCircle(Vector3.zero, 1f, new Vector3(2f, 0f, 0f), 1f));
    }

    [Fact]
    public void PointInTriangleCountsTheEdgeAsInside()
    {
        Vector3 a = Vector3.zero, b = new Vector3(4f, 0f, 0f), c = new Vector3(0f, 4f, 0f);
        Assert.True(HitTest.CheckPointInTriangle(new Vector3(1f, 1f, 0f), a, b, c));
        // (2, 0) lies on edge a–b and counts as inside.
        Assert.True(HitTest.CheckPointInTriangle(new Vector3(2f, 0f, 0f), a, b, c));
        // (3, 3) has x + y = 6, beyond the edge b–c where x + y = 4.
        Assert.False(HitTest.CheckPointInTriangle(new Vector3(3f, 3f, 0f), a, b, c));
    }
}

public class UtilsRules
{
    [Fact]
    public void EquippingAnItemPutsThePreviouslyEquippedOneBackToBoughtAndIsKept()
    {
        Play.Start();
        // The id passed to SetShopCellState is 1-based: shopList[0] holds item 1 and the prefs key
        // is "BALL_SHOP_TYPE-" plus the id.
        Utils.SetShopCellState(1, Utils.TYPE_BOUGHT);
        Utils.SetShopCellState(2, Utils.TYPE_BOUGHT);
        Utils.SetShopCellState(1, Utils.TYPE_EQUIPT);
        // Equipping 2 returns 1 to bought, both in shopList and in ObscuredPrefs.
        Utils.SetShopCellState(2, Utils.TYPE_EQUIPT);
        Assert.Equal("bought", (string)Utils.shopList[0]);
        Assert.Equal("equipt", (string)Utils.shopList[1]);
        Assert.Equal("bought", ObscuredPrefs.GetString("BALL_SHOP_TYPE-1"));
        Assert.Equal("equipt", ObscuredPrefs.GetString("BALL_SHOP_TYPE-2"));
    }

    [Fact]
    public void TrialOffersTheItemAfterTheLastOwnedAndNoneOnceTheLastIsOwned()
    {
        Play.Start();
        Utils.ResetTryID();
        // With nothing bought, item 1 is offered.
        Assert.Equal(1, (int)Utils.tryClothID);
        Utils.SetShopCellState(1, Utils.TYPE_BOUGHT);
        Utils.SetShopCellState(2, Utils.TYPE_BOUGHT);
        Utils.ResetTryID();
        // With 1 and 2 bought, the offer is the next id, 3.
        Assert.Equal(3, (int)Utils.tryClothID);
        Utils.SetShopCellState(4, Utils.TYPE_BOUGHT);
        Utils.ResetTryID();
        // Owning 4 leaves nothing to offer even though 3 is still unowned, so the offer follows
        // the highest owned id.
        Assert.Equal(-1, (int)Utils.tryClothID);
    }

    [Fact]
    public void WatchGoldCountStartsAtTenIsKeptThroughTheDayAndResetsOnALaterDay()
    {
        Play.Start();
        DateTime now = DateTime.Now;
        // Year, month and day are joined with hyphens and no zero padding, the same format the
        // test writes into LAST_LOGIN.
        string today = now.Year + "-" + now.Month + "-" + now.Day;
        Assert.Equal(string.Empty, ObscuredPrefs.GetString("LAST_LOGIN"));
        // The first call, with no stored login day, gives 10 and stores today's date.
        Assert.Equal(10, (int)Utils.GetWatchGoldTimes());
        Assert.Equal(today, ObscuredPrefs.GetString("LAST_LOGIN"));

        ObscuredPrefs.SetInt("SHOP_GOLD_TIMES", 3);
        // A count stored on the same day is returned as it is.
        Assert.Equal(3, (int)Utils.GetWatchGoldTimes());

        DateTime before = now.AddDays(-3);
        ObscuredPrefs.SetString("LAST_LOGIN", before.Year + "-" + before.Month + "-" + before.Day);
        // A day three days back resets the count to 10 and rewrites LAST_LOGIN to today.
        Assert.Equal(10, (int)Utils.GetWatchGoldTimes());
        Assert.Equal(today, ObscuredPrefs.GetString("LAST_LOGIN"));

        // Far west and far east of UTC: the count is kept all of the stored day and resets the next.
        string localZone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // Etc/GMT+12 is UTC−12 and Etc/GMT-14 is UTC+14, because these zone names invert the
            // sign. Between them they cover the local dates farthest from UTC.
            foreach (string zone in new[] { "Etc/GMT+12", "Etc/GMT-14" })
            {
                Zone(zone);
                now = DateTime.Now;
                ObscuredPrefs.SetString("LAST_LOGIN", now.Year + "-" + now.Month + "-" + now.Day);
                ObscuredPrefs.SetInt("SHOP_GOLD_TIMES", 3);
                Assert.Equal(3, (int)Utils.GetWatchGoldTimes());
                before = now.AddDays(-1);
                ObscuredPrefs.SetString("LAST_LOGIN", before.Year + "-" + before.Month + "-" + before.Day);
                Assert.Equal(10, (int)Utils.GetWatchGoldTimes());
            }
        }
        finally { Zone(localZone); }
    }

    /// <summary>The local time zone as a new process in that zone would have it.</summary>
    static void Zone(string zone)
    {
        Environment.SetEnvironmentVariable("TZ", zone);
        // TimeZoneInfo caches the local zone, so the cache is cleared after TZ changes.
        TimeZoneInfo.ClearCachedData();
        // The older TimeZone class keeps its own cached current zone, so it is reset as well
        // through its non-public static method.
        typeof(TimeZone).GetMethod("ResetTimeZone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
    }
}

public class RateRules
{
    [Fact]
    public void RatePromptComesOnTheSecondCallThenEveryThirdAndNeverAfterARate()
    {
        Play.Start();
        // Of eight calls, the prompt comes on the 2nd, 5th and 8th, that is the second call and
        // then every third one.
        bool[] calls = Enumerable.Range(0, 8).Select(_ => Rate.instance.CheckOut()).ToArray();
        Assert.Equal(new[] { false, true, false, false, true, false, false, true }, calls);

        Play.Start();
        PlayerPrefs.SetInt("RATE_ID", 1);
        // RATE_ID is set before the relaunch so that Rate starts up already marked as rated. After
        // that, none of the eight calls prompts.
        Host.Restart();
        Assert.All(Enumerable.Range(0, 8), _ => Assert.False(Rate.instance.CheckOut()));
    }
}

public class ScoreRules
{
    [Fact]
    public void EachHitScoresOneMorePointEveryFifteenTurnsAndTheBestFollows()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        LogicGame logic = LogicGame.GetInstance();
        // Points per hit are turn / 15 + 1, and the score adds up across calls. Turn 14 gives 1,
        // turn 15 adds 2 for 3, and turn 30 adds 3 for 6. The best score shows the same number
        // each time.
        int[] expected = { 1, 3, 6 };
        int[] turns = { 14, 15, 30 };
        for (int i = 0; i < turns.Length; i++)
        {
            logic.turn = turns[i];
            logic.AddScore();
            Assert.Equal(expected[i].ToString(), Play.Text("mCurrentScoreTxt"));
            Assert.Equal(expected[i].ToString(), Play.Text("mBestScoreTxt"));
        }
    }
}

public class ItemDescRules
{
    static ItemEffectProperty Effect(ItemEffectType type, int value)
    {
        return new ItemEffectProperty { type = type, value = value };
    }

    static string Desc(params ItemEffectProperty[] effects)
    {
        return new ItemProperty { effectList = effects }.GetDesc();
    }

    [Fact]
    public void DescriptionNumbersEachEffectInItsOwnWordingOnItsOwnLine()
    {
        // Each effect gets its number with a period and its own wording. The lines are joined by
        // "\n" with no trailing newline, and an empty effect list gives an empty string.
        Assert.Equal("1.Ball + 2\n2.Speed + 10%",
            Desc(Effect(ItemEffectType.extra_balls_game_star, 2), Effect(ItemEffectType.add_speed, 10)));
        Assert.Equal("1.Attack Speed + 20%", Desc(Effect(ItemEffectType.shoot_rate, 20)));
        Assert.Equal("1.Multidirectional + 1", Desc(Effect(ItemEffectType.extra_balls_each_turn, 1)));
        Assert.Equal(string.Empty, Desc());
    }
}

public class CellRules
{
    static Model_Cell First(HitType type)
    {
        // The map's inner lists are flattened and the first cell of the type is taken. First
        // throws if the board has no such cell.
        return Model_Grid.instance.mMap.SelectMany(c => c).First(c => c.type == type);
    }

    static bool InMap(Model_Cell cell) { return Model_Grid.instance.mMap.Any(c => c.Contains(cell)); }

    [Fact]
    public void BrickLosesALifeAndScoresEachHitAndGoesAtZero()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        Model_Cell brick = First(HitType.brick);
        // A life of 2 means the first hit only lowers it and the second removes the brick.
        brick.SetLife(2);
        int score = LogicGame.GetInstance().currentScore;

        Assert.False(brick.IsHittedCanRemove());
        Assert.Equal(1, brick.currentLife);
        Assert.Equal("1", brick.leftText.text);
        // A hit that does not remove the brick still raises the score, and the brick stays in the
        // map.
        Assert.True(LogicGame.GetInstance().currentScore > score);
        Assert.True(InMap(brick));

        Assert.True(brick.IsHittedCanRemove());
        // The removing hit takes the cell out of mMap and deactivates its object.
        Assert.False(InMap(brick));
        Assert.False(brick.gameObject.activeSelf);
    }

    [Fact]
    public void ExtraBallPickupGoesOnTheFirstTouchAndAddsABall()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        LogicGame logic = LogicGame.GetInstance();
        Assert.True(logic.isStable);
        int balls = logic.mShootExtraBallNum;
        Model_Cell plus = First(HitType.addBall);

        // An extra-ball pickup goes on its first hit and adds one to mShootExtraBallNum.
        Assert.True(plus.IsHittedCanRemove());
        Assert.False(InMap(plus));
        Assert.False(plus.gameObject.activeSelf);
        Assert.Equal(balls + 1, (int)logic.mShootExtraBallNum);
    }
}
