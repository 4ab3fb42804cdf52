/*
 * Plays whole sessions through the Play harness, where a press returns either "pressed path" or
 * "path is off", Play.Save exposes the save data and Play.Restart reloads it as after a quit. Each
 * test begins with Play.Start, which can seed the save in a callback, then waits in game seconds
 * so timers and dialogs move on before the asserts. Static flags a test changes are put back in
 * finally blocks, because the suite runs one test at a time on shared static state.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Jobs 9 to 16: skills, the orb shop, chests and items, reset, purchases, ads, review, English texts.
public class ShopTests
{
    // A new game with the gold for skill i's first level, which is learned, then used.
    static string LearnAndPress(int i, int gold)
    {
        Play.Start(save => save.gold = gold);
        // Each frame wait lets the scene update between steps, so the level-up sees the seeded
        // gold and the skill button sees the new level.
        Play.Wait(Play.FRAME);
        Play.Press("Canvas/SkillRows/Row" + i + "/LevelUp");
        Play.Wait(Play.FRAME);
        return Play.Press("Canvas/Skills/Skill" + i);
    }

    [Fact]
    public void LearnedSkillRunsItsTimeAndSavesItsCooldownAtQuit()
    {
        Assert.Equal("pressed Canvas/Skills/Skill0", LearnAndPress(0, 30000));
        Assert.Equal(1, Play.Save.skillDataList[0].skillLevel);
        Play.Wait(1);
        Assert.True(GameMaster.skillTimeBoolList[0]);
        Assert.True(Play.Shown("Canvas/Effects/Skill0Effect"));
        // One second in, the countdown reads 29; thirty more seconds end the effect.
        Assert.Equal("29", Play.Text("Canvas/Skills/Skill0/Time"));

        Play.Wait(30);
        Assert.False(GameMaster.skillTimeBoolList[0]);
        Assert.False(Play.Shown("Canvas/Effects/Skill0Effect"));
        Play.Wait(10);
        // Restart reloads the save, so the remaining cooldown must have been written at quit; the
        // range leaves room for frame timing.
        Play.Restart();
        Assert.InRange(Play.Save.skillDataList[0].waitTime, 285, 291);
    }

    [Fact]
    public void SkillThreeAdBreakGivesOrbs()
    {
        LearnAndPress(3, 500);
        Play.Wait(Play.FRAME);
        Assert.True(Play.Shown("Canvas/Skill4Dialog"));
        Play.Press("Canvas/Skill4Dialog/Yes");
        Assert.Equal(1, Play.Save.ticket);
        Assert.False(Play.Shown("Canvas/Skill4Dialog"));
        Assert.Contains("Ad shown", Play.Log.ToString());
    }

    [Fact]
    public void SkillTwoBulletsHitTheBoss()
    {
        LearnAndPress(2, 7770000);
        Enemy boss = Scenes.Boss();
        Play.Wait(2);
        // Five bullets of hero atk * 131 / 10 each.
        Assert.Equal(boss.status.maxHp - 5 * (Play.Save.nowRealHeroAtk * 131 / 10), boss.status.hp);
    }

    [Fact]
    public void OrbShopRowsWorkAndLockWhenOrbsRunShort()
    {
        // 28 orbs pay for one buy on each of the four rows and leave none, which is why every row
        // reports off at the end.
        Play.Start(save => save.ticket = 28);
        Play.Press("Canvas/Shop/Row0/Buy");
        Assert.Equal(930000, Play.Save.gold);
        Assert.True(Play.Shown("Canvas/OtherDialog"));
        Play.Wait(1);
        Assert.Equal("Canvas/Shop/Row0/Buy is off", Play.Press("Canvas/Shop/Row0/Buy"));
        Play.Wait(1.1f);
        Assert.Equal("pressed Canvas/Shop/Row1/Buy", Play.Press("Canvas/Shop/Row1/Buy"));
        // Row 1 clears every skill's cooldown.
        Assert.All(Play.Save.skillDataList, skill => Assert.Equal(0, skill.waitTime));

        Play.Press("Canvas/Shop/Row2/Buy");
        Character hero = Play.Units("Main/Units").Single();
        // Row 2 gives the one hero on the main field 100 times the template hp.
        Assert.Equal(GameMaster.static_contentUnit.status.hp * 100, hero.status.hp);

        Play.Press("Canvas/Shop/Row3/Buy");
        // Row 3 grants exactly one item and announces it in the news dialog.
        Assert.Single(Play.Save.itemSaveDataList, item => item != null);
        Assert.True(Play.Shown("Canvas/NewsDialog"));
        Assert.Equal(0, Play.Save.ticket);
        Play.Wait(2.1f);
        for (int i = 0; i < 4; i++)
        {
            Assert.EndsWith("is off", Play.Press("Canvas/Shop/Row" + i + "/Buy"));
        }
    }

    [Fact]
    public void ChestGivesAnItemThatStaysInForce()
    {
        Play.Start(save => save.selectTreasureImageList[0] = 3);
        GameMaster.static_contentUnit.CreaterUnit();
        // The wait fails the test if the seeded chest pays nothing within five seconds.
        Play.WaitUntil(() => Play.Save.haveTreasureList.Count > 0, 5);
        int number = Play.Save.haveTreasureList.Single();
        Assert.InRange(number, 20, 29);
        Assert.False(Play.Shown("Main/Treasure"));
        // Once collected, the chest is hidden and its slot reads -1.
        Assert.Equal(-1, Play.Save.selectTreasureImageList[0]);

        Play.Press("Canvas/Items/GetButton");
        Assert.True(Play.Save.itemSaveDataList[number].isGotBool);
        Assert.Equal("★★★", Play.Text("Canvas/NewsDialog/Rare"));
        Assert.False(Play.Shown("Canvas/Items/GetButton"));

        // The trailing underscore stops the prefix for 20 from also matching a field numbered 200
        // or higher; Single fails unless exactly one field matches.
        var field = typeof(ItemMaster).GetFields().Single(f => f.Name.StartsWith("Item" + number + "_"));
        object owned = field.GetValue(null);
        Assert.NotEqual(Play.startingItems[field], owned);
        // The field must hold the same value after a reload, so owned items are applied again from
        // the save.
        Play.Restart();
        Assert.Equal(owned, field.GetValue(null));
        Assert.False(Play.Shown("Main/Treasure"));
    }

    [Fact]
    public void OrbChestAddsOrbs()
    {
        // Treasure number 102 is a chest worth 3 orbs.
        Play.Start(save => save.haveTreasureList.Add(102));
        Play.Press("Canvas/Items/GetButton");
        Assert.Equal(3, Play.Save.ticket);
        Assert.Equal("パラレルオーブ", Play.Text("Canvas/NewsDialog/Title"));
    }

    [Fact]
    public void ResetKeepsOrbsAndItemsAndRaisesThePrice()
    {
        Play.Start(save =>
        {
            save.gold = 100000000;
            save.ticket = 7;
            save.nowMainStage = 3;
            save.heroLevel = 9;
            save.itemSaveDataList[5] = new ItemSaveData { isGotBool = true };
        });
        Play.Wait(Play.FRAME);
        Play.Press("Canvas/Reset/Button");
        Assert.Equal("pressed Canvas/ResetDialog/Yes", Play.Press("Canvas/ResetDialog/Yes"));
        Play.Wait(0.1f);

        Assert.Equal(1, Play.Save.nowMainStage);
        Assert.Equal(0, Play.Save.gold);
        Assert.Equal(1, Play.Save.heroLevel);
        Assert.Equal(7, Play.Save.ticket);
        Assert.True(Play.Save.itemSaveDataList[5].isGotBool);
        Assert.Equal(1, Play.Save.resetAmount);
        // After one reset the price reads 2億, that is 200000000 gold, and with 0 gold the button
        // is off.
        Assert.Equal("2億", Play.Text("Canvas/Reset/Cost"));
        Assert.Equal("Canvas/Reset/Button is off", Play.Press("Canvas/Reset/Button"));
    }

    [Fact]
    public void ItemsSpeedUpHelpersSendMoreHeroesAndKeepGoldThroughAReset()
    {
        Play.Start();
        Play.Wait(0.1f);
        float speed = Play.Get<SubUnitContent>("Canvas/Helpers/List/Row0").status.now_moveSpeed;
        Play.Start(save =>
        {
            save.gold = 200000000;
            save.itemSaveDataList[5] = new ItemSaveData { isGotBool = true, level = 1 };
            save.itemSaveDataList[28] = new ItemSaveData { isGotBool = true, level = 1 };
            save.itemSaveDataList[29] = new ItemSaveData { isGotBool = true, level = 1 };
        });
        Play.Wait(0.1f);
        // With the three items the helper speed rises by 0.01 * 60 / 100 = 0.006.
        Assert.Equal(speed + 0.01f * 60 / 100, Play.Get<SubUnitContent>("Canvas/Helpers/List/Row0").status.now_moveSpeed, 4);

        Play.Press(Play.CREATE);
        // One create press puts two heroes on the sub stage.
        Assert.Equal(2, Play.Units("Sub/SubStage").Count);

        Play.Press("Canvas/Reset/Button");
        Play.Press("Canvas/ResetDialog/Yes");
        Play.Wait(0.1f);
        // One percent of the gold survives the reset: 200000000 / 100 = 2000000, kept both as gold
        // and as takeOverGold.
        Assert.Equal(2000000, Play.Save.gold);
        Assert.Equal(2000000, Play.Save.takeOverGold);
    }

    [Fact]
    public void UnpaidPurchaseFailsAndAnApprovedOneAddsOrbs()
    {
        Play.Start();
        Play.Press("Canvas/Shop/Kakin0");
        Play.Wait(Play.FRAME);
        Assert.Contains("購入失敗", Play.Log.ToString());
        Assert.Equal(0, Play.Save.ticket);

        // Approval is a static flag, switched off in finally so it cannot leak into later tests
        // even if the press throws.
        UnityPurchasing.approvePurchases = true;
        try
        {
            Play.Press("Canvas/Shop/Kakin1");
            Play.Wait(Play.FRAME);
        }
        finally
        {
            UnityPurchasing.approvePurchases = false;
        }
        // The 60 orbs must still be there after a reload, so the approved purchase was saved.
        Play.Restart();
        Assert.Equal(60, Play.Save.ticket);
    }

    [Fact]
    public void NextAdIsLoadedAfterAClose()
    {
        Play.Start();
        AdmobManager admob = Object.FindObjectOfType<AdmobManager>();
        admob.ShowInter();
        Play.Wait(Play.FRAME);
        admob.ShowInter();
        // Splitting on the marker gives one more piece than there are matches, so both calls
        // showed an ad.
        Assert.Equal(2, Play.Log.ToString().Split("Ad shown").Length - 1);
    }

    [Fact]
    public void ReviewButtonOpensTheStorePage()
    {
        Play.Start();
        Play.Press("Canvas/Review/Button");
        // Only the fixed prefix of the store address is checked, not the app id after it.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Play.Log.ToString());
    }

    [Fact]
    public void TextsAreEnglishUnlessTheSystemIsJapanese()
    {
        // The UI culture is shared by the whole process, so it is saved here and put back in
        // finally.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            // Each Start reads the culture again, so both languages are checked in one test.
            Play.Start();
            Assert.Equal("勇者", Play.Text("Canvas/Footer/Tab0/Label"));
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Play.Start();
            Assert.Equal("Hero", Play.Text("Canvas/Footer/Tab0/Label"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
