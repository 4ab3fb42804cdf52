/*
 * Checks game rules through the Play harness and the static GameMaster and ItemMaster state: how
 * numbers are written, the skill bonus given to newly spawned units, gold from minor enemies and
 * the treasure roll.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

// Rules the jobs rest on: number texts, skill bonuses, minor enemy rolls.
public class RuleTests
{
    /// <summary>
    /// Digits are grouped by fours and only the two highest groups are shown, so 123456789 keeps 1
    /// and 2345 and drops 6789; empty groups are left out, giving 2億.
    /// </summary>
    [Theory]
    [InlineData("9999", "9999")]
    [InlineData("12345", "1万2345")]
    [InlineData("123456789", "1億2345万")]
    [InlineData("200000000", "2億")]
    [InlineData("1000000000000", "1兆")]
    public void NumbersAreShownInJapaneseUnits(string value, string text)
    {
        Assert.Equal(text, DamageText.DamageTextChanger(new BigInteger(value)));
    }

    [Fact]
    public void SkillOneAddsTenPercentALevelToEverySpawn()
    {
        Play.Start(save => { save.nowHeroAtk = 1000; save.skillDataList[1] = new SkillData { skillLevel = 1 }; });
        // Setting the flag directly puts skill 1 in force without pressing its button.
        GameMaster.skillTimeBoolList[1] = true;
        Status row = GameMaster.static_contentUnit.status;
        Character hero = GameMaster.static_contentUnit.CreaterUnit().GetComponent<Character>();
        Assert.Equal(row.atk * 110 / 100, hero.status.atk);

        // Both special inits start again from the same row, so the 10 percent must stack on their
        // multipliers too.
        hero.InstanceStatusSpecialInit(row, 500);
        Assert.Equal(row.atk * 5 * 110 / 100, hero.status.atk);
        Assert.Equal(row.now_moveSpeed * 9 / 8 * 1.02f, hero.status.now_moveSpeed, 4);

        hero.InstanceStatusGODInit(row, 10000);
        Assert.Equal(row.hp * 100 * 110 / 100, hero.status.hp);
        Assert.Equal(row.now_moveSpeed / 2 * 1.02f, hero.status.now_moveSpeed, 4);
    }

    [Fact]
    public void SkillZeroRaisesTheDoubledMinorEnemyGold()
    {
        Play.Start(save => save.skillDataList[0] = new SkillData { skillLevel = 1 });
        GameMaster.skillTimeBoolList[0] = true;
        SubEnemy enemy = Play.Get<SubEnemy>("Sub/SubStage/Enemy0");
        // Dealing exactly the enemy's hp kills it, so its cost is paid out doubled, then raised by
        // the level-1 bonus.
        enemy.Damage(enemy.status.hp);
        Assert.Equal(enemy.status.cost * 2 * 110 / 100, Play.Save.gold);
    }

    [Fact]
    public void TreasureRateOfZeroNeverTurnsAMinorEnemyIntoTreasure()
    {
        Play.Start();
        ItemMaster.Item21_SubEnemyChangeTreasureRate = 0;
        SubStage stage = Play.Get<SubStage>("Sub/SubStage");
        // Three hundred rerolls give a random spawn many chances to show the 999 sprite.
        for (int i = 0; i < 300; i++)
        {
            stage.StageInit(1);
            foreach (Transform enemy in stage.subEnemyList)
            {
                Assert.NotEqual("SubEnemy/999", enemy.GetComponent<UnityEngine.UI.Image>().sprite.name);
            }
        }
    }
}
