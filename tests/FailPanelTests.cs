/*
 * Each run of GameOver taps replay on the fail panel and plays at most 20 turns until Panel_Fail
 * shows. It returns everything printed on the way, so callers check which ad lines came with that
 * game over. The first test counts game overs in order: the 1st shows an interstitial, the 2nd
 * shows Rate with no ad, the 3rd an interstitial, the 4th a rewarded video paying 20 gold, and the
 * 5th an interstitial again.
 */
using Xunit;

public class FailPanelTests
{
    static string GameOver()
    {
        string printed = Play.Do("tap Panel_Fail/_replayButtonImg", "wait 1");
        for (int turn = 0; turn < 20 && !Play.Shown("Panel_Fail"); turn++) printed += Play.Turn();
        return printed + Play.Do("wait 1");
    }

    [Fact]
    public void RateShowsAtTheSecondGameOverOpensTheStoreOnceAndEveryThirdOtherGameOverPaysAVideo()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg");
        Assert.Contains("[ad] interstitial shown", GameOver());
        Assert.False(Play.Shown("Rate"));
        string second = GameOver();
        Assert.True(Play.Shown("Rate"));
        Assert.DoesNotContain("[ad]", second);
        // The link ends with Application.identifier, which is fixed in the stub. The first tap on
        // the rate button prints it and the second tap does not.
        string url = "[open url] https://play.google.com/store/apps/details?id=com.DefaultCompany.Game";
        Assert.Contains(url, Play.Do("tap Panel_Fail/Rate/_btn"));
        Assert.DoesNotContain(url, Play.Do("tap Panel_Fail/Rate/_btn", "wait 1"));
        Assert.Contains("[ad] interstitial shown", GameOver());
        int gold = Play.Gold();
        Assert.Contains("[ad] rewarded video", GameOver());
        Assert.Equal(gold + 20, Play.Gold());
        Assert.Contains("[ad] interstitial shown", GameOver());
        Assert.False(Play.Shown("Rate"));
    }

    [Fact]
    public void TheMoreButtonsShowTheMoreGamesAd()
    {
        Play.Start();
        Assert.Contains("[ad] more games shown", Play.Do("tap Panel_Open/_moreButtonImg"));
        Play.Do("tap Panel_Open/_confirmButtonImg");
        GameOver();
        Assert.Contains("[ad] more games shown", Play.Do("tap Panel_Fail/_moreButtonImg"));
    }
}
