/*
 * Each test drives the game only through Play's scripted commands and reads the result back
 * through Play's view of the grid, texts and shown objects. "restart" relaunches the game, and a
 * tap on the open panel's confirm or load button then decides what is resumed. Board folds the
 * grid rows, the ball-count text, the score text and the dead-line warning into one string, so a
 * single equality shows that the whole visible state came back after a relaunch.
 */
using System.Linq;
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class ContinueAndRowsTests
{
    static string Board()
    {
        return string.Join("|", Play.Grid().Select(r => string.Join(" ", r))) + Play.Text("_ballNumber") + Play.Text("mCurrentScoreTxt")
            + Effect_DeadLine.instance.warningType;
    }

    [Fact]
    public void ARelaunchedGameContinuesWhereItWasAndAfterGameOverPlayStartsFresh()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        Play.Turn();
        Play.Turn();
        Play.Do("wait 5");
        string before = Board();
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 5");
        Assert.Equal(before, Board());
        Assert.Equal(3, LogicGame.GetInstance().turn);
        // The cap of 20 turns keeps the loop finite if the fail panel never shows. In that case
        // the assertions below fail instead of the test hanging.
        for (int turn = 0; turn < 20 && !Play.Shown("Panel_Fail"); turn++) Play.Turn();
        Play.Do("restart", "tap Panel_Open/_confirmButtonImg", "wait 1");
        Assert.Equal(1, LogicGame.GetInstance().turn);
        // After a game over, confirm starts a new game: the turn is back to 1 and the grid has a
        // single row.
        Assert.Single(Play.Grid());
        Play.Do("restart", "tap Panel_Open/_LoadButtonImg", "wait 1");
        Assert.Equal(1, LogicGame.GetInstance().turn);
    }

    [Fact]
    public void TheRemoveRowButtonClearsTheBottomThreeRowsFreeOnceThenThroughAVideoTwiceAGame()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        for (int use = 0; use < 2; use++)
        {
            // Turns are played until the remove-row button appears. The dead-line warning must
            // already be big at that point.
            for (int turn = 0; turn < 20 && !Play.Shown("Model_RemoveRowBtn"); turn++) Play.Turn();
            Assert.Equal(WarningType.big, Effect_DeadLine.instance.warningType);
            // The button and the big warning are restored right after the relaunch, with no wait
            // in between.
            Play.Do("restart", "tap Panel_Open/_confirmButtonImg");
            Assert.True(Play.Shown("Model_RemoveRowBtn"));
            Assert.Equal(WarningType.big, Effect_DeadLine.instance.warningType);
            Play.Do("wait 1.6");
            Assert.Equal("Killing 3 Rows(4s)", Play.Text("Model_RemoveRowBtn/_tip"));
            int booms = Effect_Boom.instance.transform.childCount;
            var before = Play.Grid();
            // Only the second use prints the rewarded-video line. The first use is free.
            string printed = Play.Do("tap Model_RemoveRowBtn/_btn", "wait 0.5");
            Assert.Equal(use == 1, printed.Contains("[ad] rewarded video"));
            Assert.Equal(booms + 1, Effect_Boom.instance.transform.childCount);
            Assert.Equal(WarningType.small, Effect_DeadLine.instance.warningType);
            var after = Play.Grid();
            // For example, with 8 rows before the tap, the first 5 rows must be unchanged. No
            // entry in the remaining rows may begin with a digit.
            Assert.Equal(before.Take(before.Count - 3), after.Take(before.Count - 3));
            Assert.DoesNotContain(after.Skip(before.Count - 3).SelectMany(r => r), c => char.IsDigit(c[0]));
        }
        // After two uses, the button must stay hidden on every turn until the fail panel shows.
        for (int turn = 0; turn < 20 && !Play.Shown("Panel_Fail"); turn++)
        {
            Play.Turn();
            Assert.False(Play.Shown("Model_RemoveRowBtn"));
        }
    }
}
