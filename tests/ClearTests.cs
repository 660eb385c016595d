using System.Linq;
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class ClearTests
{
    [Fact]
    public void ClearingEveryBrickShowsFireworksAndSavesTheTurnThatLoadResumes()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1");
        // Scripted straight shots rarely clear a row, so all bricks but one take the balls' hits
        // through Model_Cell's own rule, and a shot breaks the last one.
        Model_Cell[] bricks = Model_Grid.instance.mMap.SelectMany(c => c).Where(c => c.type == HitType.brick).ToArray();
        foreach (Model_Cell brick in bricks.Skip(1)) while (!brick.IsHittedCanRemove()) { }
        while (bricks[0].currentLife > 1) bricks[0].IsHittedCanRemove();
        Play.Do("shoot " + bricks[0].transform.position.x + " " + bricks[0].transform.position.y);
        Play.Until(() => LogicGame.GetInstance().isStable);
        Assert.True(Play.Shown("ParticlesFirework"));
        Assert.True(Play.Shown("ClearText"));
        Assert.StartsWith("2-", PlayerPrefs.GetString("SaveClearData_ID"));
        Play.Do("wait 6");
        Assert.False(Play.Shown("ClearText"));
        var cleared = Play.Grid();
        Play.Turn();
        Play.Do("restart", "tap Panel_Open/_LoadButtonImg", "wait 1");
        Assert.Equal(2, LogicGame.GetInstance().turn);
        Assert.Equal(cleared, Play.Grid());
    }
}
