/*
 * Checks both shops by tapping through their panels and reading gold labels, button visibility,
 * the equipped skin, item effects and Time.timeScale. The Items and Packs paths point at the two
 * tabs of Panel_Shop. A purchase with too little gold only switches tabs, so each test calls
 * SetPaidForTests(true) before buying a pack. Skin reads which skin list is active on both the
 * body and the left arm.
 */
using TalroDor.BallX;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Items = "Panel_Shop/_tableList0/";
    const string Packs = "Panel_Shop/_tableList1/";

    /// <summary>
    /// True only when the body and the left arm both show the same skin list.
    /// </summary>
    static bool Skin(int type) { return Host.Find("SkinBody/_list" + type).activeSelf && Host.Find("SkinLeftArm/_list" + type).activeSelf; }

    [Fact]
    public void TheShopSellsAndEquipsItemsAndClosesBackToWhereItWasOpened()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_shopButtonImg", "wait 1");
        // Opening the shop from the title panel pauses the game, setting Time.timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("X0", Play.Text("Panel_Shop/_goldNum"));
        Assert.Equal("X200", Play.Text(Items + "_itemList1/_buyCost"));
        Assert.Equal("1.Ball + 2", Play.Text(Items + "_itemList1/_desc"));
        // With 0 gold, tapping buy on the 200-gold item buys nothing and switches to the packs tab
        // instead.
        Play.Do("tap " + Items + "_itemList1/_buyBtn");
        Assert.True(Host.Find("Panel_Shop/_tableList1").activeSelf);
        Assert.False(Host.Find("Panel_Shop/_tableList0").activeSelf);
        AndroidManager.SetPaidForTests(true);
        Play.Do("tap " + Packs + "_cellList3/_buyBtn", "tap Panel_Shop/_tableBtnList0", "tap " + Items + "_itemList1/_buyBtn");
        // 0 gold, plus the pack, minus the 200-gold item leaves 1300, so this pack adds 1500.
        Assert.Equal("X1300", Play.Text("Panel_Shop/_goldNum"));
        Assert.False(Host.Find(Items + "_itemList1/_buyBtn").activeSelf);
        Play.Do("tap " + Items + "_itemList1/_equipBtn");
        // The skin list index is the item index plus one: item 1 shows list 2, item 3 shows list
        // 4, and unequipping shows list 0.
        Assert.True(Skin(2));
        Assert.True(Host.Find(Items + "_itemList1/_unequipBtn").activeSelf);
        Play.Do("tap Panel_Shop/_closeButtonImg", "wait 1", "tap Panel_Open/_confirmButtonImg", "wait 1");
        Assert.False(Play.Shown("Panel_Shop"));
        Assert.Equal(1f, Time.timeScale);
        // The "Ball + 2" item takes the ball count from X1 to X3.
        Assert.Equal("X3", Play.Text("_ballNumber"));

        Play.Do("tap top/shopBtn", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap " + Items + "_itemList3/_buyBtn", "tap " + Items + "_itemList3/_equipBtn");
        Assert.True(Skin(4));
        // Equipping item 3 sets the time scale to 1.2 even while the shop is open. It also
        // unequips item 1, whose equip button shows again.
        Assert.Equal(1.2f, Time.timeScale, 3);
        Assert.True(Host.Find(Items + "_itemList1/_equipBtn").activeSelf);
        Play.Do("tap " + Items + "_itemList0/_buyBtn", "tap " + Items + "_itemList0/_equipBtn");
        Assert.Equal(0.08f, (float)ItemManager.instance.shootDelay, 3);
        Play.Do("tap " + Items + "_itemList2/_buyBtn", "tap " + Items + "_itemList2/_equipBtn");
        Assert.Equal(1, (int)ItemManager.instance.extraShootBallEachTurn);
        // Unequipping item 2 returns the skin to list 0 and the extra balls per turn to 0.
        Play.Do("tap " + Items + "_itemList2/_unequipBtn");
        Assert.True(Skin(0));
        Assert.Equal(0, (int)ItemManager.instance.extraShootBallEachTurn);
        // Items 3, 0 and 2 together cost 900, which takes 1300 down to 400. The shop label and the
        // top bar agree.
        Assert.Equal("X400", Play.Text("Panel_Shop/_goldNum"));
        Assert.Equal("400", Play.Text("top/mGoldNum"));
        Play.Do("tap Panel_Shop/_closeButtonImg", "wait 1");
        Assert.False(Play.Shown("Panel_Shop"));
        // Closing a shop opened during play goes back to the game background.
        Assert.True(Play.Shown("Model_Background"));

        // Plays up to 20 turns so that the fail panel can appear. The shop is then opened from the
        // fail panel instead of the top bar.
        for (int turn = 0; turn < 20 && !Play.Shown("Panel_Fail"); turn++) Play.Turn();
        Play.Do("tap Panel_Fail/_shopBtnImg", "wait 1");
        Assert.True(Play.Shown("Panel_Shop"));
        Play.Do("tap Panel_Shop/_closeButtonImg", "wait 1");
        // Closing that shop returns to the fail panel and its backdrop, with the game still
        // paused.
        Assert.True(Play.Shown("Panel_Fail"));
        Assert.True(Play.Shown("Panel_BG"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheDiamondShopCreditsAWatchedVideoAndAPaidPackButNotAnUnpaidOne()
    {
        Play.Start();
        Play.Do("tap Panel_Open/_confirmButtonImg", "wait 1", "tap top/diamondShopBtn", "wait 1");
        Assert.True(Play.Shown("Panel_DiamondShop"));
        Assert.Equal("WATCH", Play.Text("Panel_DiamondShop/_cellList0/_costTXT"));
        Assert.Equal("$0.99", Play.Text("Panel_DiamondShop/_cellList1/_costTXT"));
        // The watch cell prints the rewarded-video line. It adds 20 gold, which shows in the top
        // bar, in the shop label, in the say bubble and in a TIP_diamond popup.
        string printed = Play.Do("tap Panel_DiamondShop/_cellList0/_buyBtn", "wait 0.5");
        Assert.Contains("[ad] rewarded video", printed);
        Assert.Equal("20", Play.Text("top/mGoldNum"));
        Assert.Equal("X20", Play.Text("Panel_DiamondShop/_goldNum"));
        Assert.Equal("+20", Play.Text("Model_SayBubble/_num"));
        Assert.True(Play.Shown("Model_SayBubble"));
        Assert.Equal("X20", Play.Text("TIP_diamond(Clone)/getNumTXT"));
        Play.Do("tap TIP_diamond(Clone)/confirmBtn");
        // Confirming the popup destroys it.
        Assert.Null(Host.Find("TIP_diamond(Clone)"));
        // Without payment the pack prints an unpaid line and the gold stays at 20.
        Assert.Contains("[billing] gold_2: unpaid", Play.Do("tap Panel_DiamondShop/_cellList2/_buyBtn"));
        Assert.Equal("20", Play.Text("top/mGoldNum"));
        AndroidManager.SetPaidForTests(true);
        Play.Do("tap Panel_DiamondShop/_cellList2/_buyBtn", "tap Panel_DiamondShop/_closeButtonImg", "wait 1");
        // The paid pack adds 600 (20 to 620). Closing the shop during play sets the time scale
        // back to 1.
        Assert.Equal("620", Play.Text("top/mGoldNum"));
        Assert.False(Play.Shown("Panel_DiamondShop"));
        Assert.Equal(1f, Time.timeScale);
    }
}
