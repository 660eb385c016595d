/*
 * Covers muting from the title panel, a full turn, and the game-over path. Each test drives the
 * game through Play and inspects Model_Grid cells, the balls in _ballContainer, LogicGame's turn
 * counter and saved prefs. First finds a cell of a given HitType in the grid, and Flying counts
 * the balls currently in flight.
 */
using System.Linq;
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class TitleAndGameTests
{
    [Fact]
    public void MuteSilencesEverySoundShowsTheMarkAndTipAndHoldsAfterARelaunch()
    {
        Play.Start();
        // The trailing newline tells the unmuted sound line apart from the one marked "(muted)".
        Assert.Contains("sounds: music\n", Host.Screen());
        Assert.True(Play.Shown("_soundGo"));
        Play.Do("tap Panel_Open/_muteButtonImg");
        Assert.Contains("sounds: music (muted)", Host.Screen());
        Assert.True(Play.Shown("_muteGo"));
        Assert.False(Play.Shown("_soundGo"));
        Assert.Equal("MUTE", Play.Text("TIP(Clone)/_panel/_tip"));
        // Mute is kept across a restart. Tapping mute again on the title panel unmutes.
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 1");
        Assert.True(SoundManager.GetInstance().mute);
        Assert.Contains("sounds: music (muted)", Host.Screen());
        Play.Do("restart", "tap Panel_Open/_muteButtonImg");
        Assert.Contains("sounds: music\n", Host.Screen());
        Assert.True(Play.Shown("_soundGo"));
    }

    static Model_Cell First(HitType type)
    {
        // Flattens mMap row by row and returns the first cell of the given type, or null if there
        // is none.
        return Model_Grid.instance.mMap.SelectMany(c => c).FirstOrDefault(c => c.type == type);
    }

    static int Flying()
    {
        Transform container = Host.Find("_ballContainer").transform;
        // Counts the active children of _ballContainer, that is, the balls now in flight.
        return Enumerable.Range(0, container.childCount).Count(i => container.GetChild(i).gameObject.activeSelf);
    }

    [Fact]
    public void ATurnFiresEveryBallBreaksAndScoresThenTheThrowerWalksAndTheGridMovesDown()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 4.5", "tap BtnPanel/watchBtn");
        Assert.Equal("X2", Play.Text("_ballNumber"));
        Model_Cell plus = First(HitType.addBall);
        Play.Do("aim " + plus.transform.position.x + " 900");
        Assert.True(Play.Shown("_aimRectTrans"));
        // Balls leave one at a time: one is in flight after 0.3 seconds and both after 0.45
        // seconds.
        Play.Do("shoot " + plus.transform.position.x + " " + plus.transform.position.y, "wait 0.3");
        Assert.Equal(1, Flying());
        Play.Do("wait 0.15");
        Assert.Equal(2, Flying());
        Play.Until(() => LogicGame.GetInstance().isStable);
        Play.Do("wait 0.1");
        Assert.True(Play.Shown("_effectRing"));
        Play.Do("wait 1");
        Transform firstBall = Host.Find("_ballContainer").transform.GetChild(0);
        // After the turn the thrower stands at the x of the first ball's landing spot, to one
        // decimal place.
        Assert.Equal(firstBall.position.x, Host.Find("_aimRectTrans").transform.position.x, 1);
        // Hitting the "+" cell took the ball count from X2 to X3.
        Assert.Equal("X3", Play.Text("_ballNumber"));
        Assert.Equal(2, LogicGame.GetInstance().turn);
        Assert.StartsWith("2-2-2-", UnityEngine.PlayerPrefs.GetString("SaveTurnData_ID"));
        Assert.Equal(2, Play.Grid().Count);

        Model_Cell brick = First(HitType.brick);
        int life = brick.currentLife, score = int.Parse(Play.Text("mCurrentScoreTxt"));
        Play.Do("wait 1", "shoot " + brick.transform.position.x + " " + brick.transform.position.y);
        Play.Until(() => brick.currentLife < life, 3);
        Assert.True(int.Parse(Play.Text("mCurrentScoreTxt")) > score);
        // After a hit the score rises, and the brick stays active only while its life is above
        // zero.
        Assert.Equal(brick.currentLife > 0, brick.gameObject.activeSelf);
        Play.Until(() => LogicGame.GetInstance().isStable);
        Play.Do("wait 0.1");
        // Once the turn settles, the effect ring's y position lies between 1 and 39.
        Assert.InRange(Host.Find<UnityEngine.UI.Image>("_effectRing").rectTransform.anchoredPosition.y, 1f, 39f);
        Assert.Equal(3, LogicGame.GetInstance().turn);
        Assert.Contains(Play.Grid()[0], c => c == "3" || c == "6");
    }

    [Fact]
    public void ABrickAtTheDeadLineEndsTheGameAndReplayStartsAFreshOne()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        string printed = string.Empty;
        // Plays up to 15 turns until the fail panel shows, collecting everything printed so the
        // interstitial ad line can be checked.
        for (int turn = 0; turn < 15 && !Play.Shown("Panel_Fail"); turn++) printed += Play.Turn();
        Assert.True(Play.Shown("Panel_Fail"));
        Assert.Contains("[ad] interstitial shown", printed);
        string score = Play.Text("mCurrentScoreTxt");
        // On a first game the fail panel's current score and best score both equal the final
        // score.
        Assert.Equal(score, Play.Text("Panel_Fail/_currentTxt"));
        Assert.Equal(score, Play.Text("Panel_Fail/_bestTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap Panel_Fail/_replayButtonImg", "wait 1");
        Assert.False(Play.Shown("Panel_Fail"));
        Assert.Equal(1, LogicGame.GetInstance().turn);
        Assert.Single(Play.Grid());
        Assert.Equal("0", Play.Text("mCurrentScoreTxt"));
        // Replay resets the turn, the grid and the score but keeps the best score, which also
        // lasts through a restart.
        Assert.Equal(score, Play.Text("mBestScoreTxt"));
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 1");
        Assert.Equal(score, Play.Text("mBestScoreTxt"));
    }
}
