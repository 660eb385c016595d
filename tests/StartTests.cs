/*
 * Follows a first game from the title panel and checks the opening state: zero scores and gold,
 * one ball, the game-over tip and one brick row. It then waits for the tip to give way to the
 * watch buttons, and checks that one straight shot adds a second row at the top.
 */
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayShowsTheTopBarTheFirstRowTheTipThenTheWatchButtonsAndAShotUpBringsANewRow()
    {
        Play.Start();
        Assert.True(Play.Shown("Panel_Open"));
        Assert.Equal("v 1.0", Play.Text("Panel_Open/_version"));
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        Assert.True(Play.Shown("Model_Background"));
        Assert.Equal("0", Play.Text("mCurrentScoreTxt"));
        Assert.Equal("0", Play.Text("mBestScoreTxt"));
        Assert.Equal(0, Play.Gold());
        Assert.Equal("X1", Play.Text("_ballNumber"));
        Assert.True(Play.Shown("Model_TipGameOVer"));
        Assert.False(Host.Find("BtnPanel/watchBtn").activeSelf);
        // The first row has exactly one "+" cell and between 2 and 4 bricks whose values are 1 or
        // 2.
        string[] first = Assert.Single(Play.Grid());
        Assert.Equal(1, first.Count(c => c == "+"));
        Assert.InRange(first.Count(c => c == "1" || c == "2"), 2, 4);
        // After 3.1 seconds the watch buttons are visible and the tip is hidden.
        Play.Do("wait 3.1");
        Assert.True(Host.Find("BtnPanel/watchBtn").activeSelf);
        Assert.True(Host.Find("BtnPanel/watchGoldBtn").activeSelf);
        Assert.False(Play.Shown("Model_TipGameOVer"));
        Play.Turn();
        var grid = Play.Grid();
        // The new row is added at index 0, above the first one, and it holds a brick of value 2 or
        // 4.
        Assert.Equal(2, grid.Count);
        Assert.Equal(1, grid[0].Count(c => c == "+"));
        Assert.Contains(grid[0], c => c == "2" || c == "4");
    }
}
