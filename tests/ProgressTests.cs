/*
 * Each test sets up a save through Play.Start, drives the game through buttons, rows or direct
 * calls, and checks the resulting save fields, texts, shown objects and header counters. One test
 * saves and restarts to show that gold beyond int range, the hero level, treasures and item slots
 * come back, and that the gold text uses 億 and 万 groups. The others cover level-up costs, the ×10
 * level-up stopping when gold runs short, helper rows opening and spawning, the helper count, and
 * the first ability raising the hero cap.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Xunit;

// Jobs 1, 6, 7 and 8: the save, helpers, hero levels and abilities.
public class ProgressTests
{
    [Fact]
    public void ProgressComesBackAtTheNextStart()
    {
        Play.Start(save =>
        {
            // The string form gives a gold value far beyond int range.
            save.gold = new BigInteger("123456789012");
            save.heroLevel = 5;
            save.haveTreasureList.Add(102);
            // Only slot 3 is filled, so slot 4 must still be null after the reload.
            save.itemSaveDataList[3] = new ItemSaveData { isGotBool = true, level = 2 };
        });
        // The save is written before the restart, because Restart reads only the prefs file.
        Play.Save.Save();
        Play.Restart();
        Play.Wait(Play.FRAME);

        Assert.Equal(new BigInteger("123456789012"), Play.Save.gold);
        Assert.Equal(5, Play.Save.heroLevel);
        Assert.Equal(new List<int> { 102 }, Play.Save.haveTreasureList);
        Assert.Equal(2, Play.Save.itemSaveDataList[3].level);
        Assert.Null(Play.Save.itemSaveDataList[4]);
        // 123456789012 is 1234×10^8 + 5678×10^4 + 9012, and the last four digits are not shown.
        Assert.Equal("1234億5678万", Play.Text("Canvas/Header/Gold"));
    }

    [Fact]
    public void HeroLevelUpTakesTheCostAndIsOffWhenGoldIsShort()
    {
        Play.Start(save => save.gold = 3);
        Assert.Equal("1", Play.Text("Canvas/Hero/Cost"));
        Play.Press("Canvas/Hero/LevelUp");
        Assert.Equal(2, Play.Save.heroLevel);
        // Level 1 costs 1, so 3 gold becomes 2.
        Assert.Equal(2, Play.Save.gold);
        Play.Wait(Play.FRAME);
        // The level label only changes on the next frame.
        Assert.Equal("Lv.2", Play.Text("Canvas/Hero/Level"));
        // The next level costs more than the 2 gold left, and Press reports the button as off.
        Assert.Equal("Canvas/Hero/LevelUp is off", Play.Press("Canvas/Hero/LevelUp"));
    }

    [Fact]
    public void SuperLevelUpChargesEachLevelAndStopsAtTheGold()
    {
        // The hero at level 10 costs 100 a level: 250 gold buys 2 levels.
        Play.Start(save => { save.heroLevel = 10; save.nowHeroHp = 100; save.gold = 250; });
        Play.Press("Canvas/Hero/LevelUpX10");
        Assert.Equal(12, Play.Save.heroLevel);
        // A third level is not bought, and the earlier levels are kept rather than the whole ×10
        // being refused.
        Assert.Equal(50, Play.Save.gold);

        // The first helper at level 10 costs 100 + 100 a level: 500 gold buys 2 levels.
        Play.Start(save =>
        {
            save.subUnitMaxIndex = 1;
            save.subUnitStatusList[0] = new SubUnitSaveStatus { level = 10, isOpendBool = true, nowHp = 100 };
            save.gold = 500;
        });
        // The helper rows need a few frames before their buttons can be pressed.
        Play.Wait(0.1f);
        Play.Press("Canvas/Helpers/List/Row0/LevelUpX10");
        Assert.Equal(12, Play.Save.subUnitStatusList[0].level);
        // The 100 gold left is short of the next level, so buying stops at 12.
        Assert.Equal(100, Play.Save.gold);
    }

    [Fact]
    public void BoughtHelperSpawnsOnItsTimerAndOpensTheNextRow()
    {
        Play.Start(save => save.gold = 1000);
        Play.Wait(0.1f);
        Assert.True(Play.Shown("Canvas/Footer/Tab1/New"));
        Assert.True(Play.Shown("Canvas/Helpers/List/Row0/New"));
        Assert.False(Play.Shown("Canvas/Helpers/List/Row1"));
        // One row gives a height of 130 and two give 240, so each row adds 110.
        Assert.Equal(130, ((RectTransform)Scenes.Find("Canvas/Helpers/List").transform).sizeDelta.y);

        Play.Press("Canvas/Helpers/List/Row0/LevelUp");
        Assert.True(Play.Save.subUnitStatusList[0].isOpendBool);
        // Opening the first helper costs 101.
        Assert.Equal(1000 - 101, Play.Save.gold);
        Play.Wait(0.1f);
        // The footer's New badge hides once the helper is bought.
        Assert.False(Play.Shown("Canvas/Footer/Tab1/New"));
        Assert.True(Play.Shown("Canvas/Helpers/List/Row1"));
        Assert.Equal(240, ((RectTransform)Scenes.Find("Canvas/Helpers/List").transform).sizeDelta.y);

        // After 10 s the bought helper has spawned once, under CreatePoint.
        Play.Wait(10);
        Assert.Equal(1, Header.subCount);
        Assert.Single(Play.Units("Sub/SubStage/CreatePoint"));
    }

    [Fact]
    public void HelperCountRisesOnlyForACreatedHelper()
    {
        Play.Start();
        SubUnitContent row = Play.Get<SubUnitContent>("Canvas/Helpers/List/Row0");
        for (int i = 0; i < 101; i++)
        {
            row.Create();
        }
        // Of 101 calls one makes no helper, and the count stays at 100.
        Assert.Equal(100, Header.subCount);
    }

    [Fact]
    public void FirstAbilityRaisesTheHeroCapByTwo()
    {
        Play.Start(save => { save.heroMaxAmount = 0; save.gold = 500; });
        // With a hero cap of 0, CreaterUnit returns null.
        Assert.Null(GameMaster.static_contentUnit.CreaterUnit());
        Play.Wait(Play.FRAME);
        Play.Press("Canvas/Abilities/Row0/LevelUp");
        Assert.Equal(1, Play.Save.abilityLevelList[0]);
        // The first ability level costs all 500 gold.
        Assert.Equal(0, Play.Save.gold);
        Assert.NotNull(GameMaster.static_contentUnit.CreaterUnit());
        Assert.NotNull(GameMaster.static_contentUnit.CreaterUnit());
        // Two heroes fit under the new cap, and the third returns null.
        Assert.Null(GameMaster.static_contentUnit.CreaterUnit());

        // An ability already past its cap has no level-up button when the row starts again.
        Play.Start(save => save.abilityLevelList[0] = 2);
        ContentAbility ability = Play.Get<ContentAbility>("Canvas/Abilities/Row0");
        ability.maxLevel = 1;
        // The max level is lowered below the saved level 2 and the row is set up again, so the row
        // itself must spot the level past its cap.
        ability.AbilityInit();
        Assert.Equal("Canvas/Abilities/Row0/LevelUp is not shown", Play.Press("Canvas/Abilities/Row0/LevelUp"));
        Assert.Equal("Lv.MAX", Play.Text("Canvas/Abilities/Row0/Level"));
    }
}
