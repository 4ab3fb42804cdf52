/*
 * Each test starts from a save set up for it, then acts like a player by pressing buttons or
 * moving units by hand, and runs frames through Play until a condition holds or a time runs out.
 * The checks read the save, the Header counters, unit tags and parents, and the console text that
 * Play collects. Heroes start in the sub stage tagged "SubUnit", are tagged "MyUnit" once they
 * reach the main area, and fight the boss there. Dead or removed heroes are deactivated rather
 * than destroyed, and later pressing reuses them.
 */
using System.Numerics;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 2 to 5: heroes sent into the sub stage, the sub stage fight, the boss fight, hero reuse.
public class BattleTests
{
    [Fact]
    public void CreateButtonSendsHeroesIntoTheSubStageUpToTheCap()
    {
        Play.Start(save => save.heroMaxAmount = 2);
        for (int i = 0; i < 3; i++)
        {
            // With a cap of 2, the third press still answers "pressed", so the button replies even
            // when no hero is made; only the count shows the cap.
            Assert.Equal("pressed " + Play.CREATE, Play.Press(Play.CREATE));
        }
        Assert.Equal(2, Header.heroCount);
        Assert.Equal(2, Play.Units("Sub/SubStage").Count);
        // Heroes still inside the sub stage carry the "SubUnit" tag.
        Assert.All(Play.Units("Sub/SubStage"), unit => Assert.Equal("SubUnit", unit.tag));
    }

    [Fact]
    public void StrongHeroClearsTheSubStageAndGoesToTheMainArea()
    {
        Play.Start(save => { save.nowHeroHp = 1000; save.nowHeroAtk = 1000; });
        Play.Press(Play.CREATE);
        Character hero = Play.Units("Sub/SubStage")[0];
        // The tag turning "MyUnit" marks the move to the main area, which the later asserts check
        // in gold, stage and parent.
        Play.WaitUntil(() => hero.tag == "MyUnit", 20);

        // Three minor enemies paid twice their cost of 10 each, and the next sub stage came.
        Assert.Equal(60, Play.Save.gold);
        Assert.Equal(2, Play.Save.nowSubStage);
        Assert.Equal("2", Play.Text("Sub/SubStage/Text"));
        Assert.Equal(Scenes.Find("Main/Units").transform, hero.transform.parent);
        Assert.DoesNotContain("Error", Play.Log.ToString());
    }

    [Fact]
    public void OneWaveClearsTheSubStageOnceAndTheNextClearNeedsTheNewEnemiesBeaten()
    {
        // The stats are large enough that no enemy survives a hit, so each wave is cleared without
        // any hero dying.
        Play.Start(save => { save.heroLevel = 100; save.nowHeroAtk = 100000; save.nowHeroHp = 10000000; });
        for (int i = 0; i < 6; i++)
        {
            Play.Press(Play.CREATE);
            // Heroes go out 0.3 s apart, 18 frames each, so they do not all appear on one frame.
            Play.Wait(0.3f);
        }
        Play.WaitUntil(() => Play.Units("Sub/SubStage").Count == 0, 20);
        // The clear message appears in the log once, even though six heroes took part in the
        // clear.
        Assert.Single(Regex.Matches(Play.Log.ToString(), "サブクリア"));

        Play.Press(Play.CREATE);
        Play.WaitUntil(() => Play.Units("Sub/SubStage").Count == 0, 20);
        // The new enemies must be beaten again before the message is logged a second time.
        Assert.Equal(2, Regex.Matches(Play.Log.ToString(), "サブクリア").Count);
    }

    [Fact]
    public void UnitsAtTheEdgesGoBackOrOut()
    {
        Play.Start();
        // The hero is made directly, without the button, so it can be placed anywhere.
        GameObject hero = GameMaster.static_contentUnit.CreaterUnit();
        hero.transform.position = Scenes.Find("Main/SubRight").transform.position;
        Play.Wait(Play.FRAME);
        float spawnX = Scenes.Find("Main/SpawnPoint").transform.position.x;
        // A hero put at the right edge of the sub area is moved back to the spawn point's x within
        // one frame.
        Assert.InRange(hero.transform.position.x, spawnX - 0.1f, spawnX + 0.1f);

        hero.transform.position = Scenes.Find("Main/Destroyer").transform.position;
        Play.Wait(Play.FRAME);
        // At the destroyer the hero is deactivated, not destroyed, and the hero count drops back
        // to 0.
        Assert.False(hero.activeSelf);
        Assert.Equal(0, Header.heroCount);
    }

    [Fact]
    public void MinorEnemiesHealAndComeBack()
    {
        Play.Start();
        SubEnemy enemy = Play.Get<SubEnemy>("Sub/SubStage/Enemy2");
        BigInteger maxHp = enemy.status.maxHp;
        enemy.Damage(maxHp - 1);
        Play.Wait(5.1f);
        // BigInteger division truncates before the multiply. For example, with a maxHp of 1000 the
        // expected hp is 1 + 100 + 1 = 102.
        Assert.Equal(1 + maxHp / 100 * 10 + 1, enemy.status.hp);

        enemy.Damage(maxHp);
        Assert.True(enemy.isDead);
        // The dead enemy's collider is turned off, so heroes pass it until it comes back.
        Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
        Play.Wait(6);
        Assert.False(enemy.isDead);
        Assert.Equal(maxHp, enemy.status.hp);
    }

    [Fact]
    public void HeroesHitTheBossForGoldAndItsHpIsKept()
    {
        Play.Start(save => { save.nowHeroHp = 10000; save.nowHeroAtk = 1000; });
        Enemy boss = Scenes.Boss();
        GameMaster.static_contentUnit.CreaterUnit();
        Play.WaitUntil(() => boss.status.hp < boss.status.maxHp, 10);

        // One hit of the hero's 1000 attack is taken from the boss, and the hero is paid 252 gold.
        Assert.Equal(boss.status.maxHp - 1000, boss.status.hp);
        Assert.Equal(252, Play.Save.gold);
        Assert.True(Scenes.Find("Canvas/Header/BossHp/Bar").transform.localScale.x < 1);

        Play.Restart();
        // The boss is found again after the restart, and its damage is read back from what was
        // saved.
        Assert.Equal(boss.status.maxHp - 1000, Scenes.Boss().status.hp);
    }

    [Fact]
    public void OneHitKillPaysTheBonusAndTheNextStrongerBossComes()
    {
        // An attack of 32000 is enough to kill the first boss in one hit.
        Play.Start(save => { save.nowHeroHp = 100000; save.nowHeroAtk = 32000; });
        Enemy first = Scenes.Boss();
        GameMaster.static_contentUnit.CreaterUnit();
        Play.WaitUntil(() => Play.Save.nowMainStage == 2, 10);

        // Cost 150, times 3 for a one-hit kill.
        Assert.Equal(450, Play.Save.gold);
        Assert.Equal(11, Play.Save.nowSubStage);
        Assert.True(Play.Save.mainBossDataList[0].isIchigeki);
        Assert.Equal(0, Play.Save.bossHpDamaged);

        Play.Wait(1.5f);
        // Destroyed objects compare equal to null through the overloaded ==, but the C# object
        // stays readable, so the next line can still use first.status.
        Assert.True(first == null);
        Assert.True(Scenes.Boss().status.maxHp > first.status.maxHp);
    }

    [Fact]
    public void DeadHeroIsHiddenAndComesBackFromThePool()
    {
        Play.Start();
        Play.Press(Play.CREATE);
        Character hero = Play.Units("Sub/SubStage")[0];
        Play.WaitUntil(() => hero.status.hp <= 0, 10);
        // Still in its death clip, the hero meets the enemy again: it is counted dead once.
        Vector3 at = hero.transform.position;
        // The hero is moved 2 units left for a frame and put back, so it touches the enemy again
        // while its hp is already gone.
        hero.transform.position = at + new Vector3(-2, 0, 0);
        Play.Wait(Play.FRAME);
        hero.transform.position = at;
        Play.WaitUntil(() => !hero.gameObject.activeSelf, 10);
        Assert.False(hero.gameObject.activeSelf);
        Assert.Equal(0, Header.heroCount);

        Play.Press(Play.CREATE);
        // Assert.Same shows that the button reuses the hidden hero's instance rather than making a
        // new one.
        Assert.Same(hero, Play.Units("Sub/SubStage")[0]);
        Assert.Equal(1, Header.heroCount);
    }
}
