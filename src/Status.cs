/*
 * Holds one unit's stats and computes them for heroes, helpers, the boss and sub enemies. Each
 * Init method reads base values from SaveData, multiplies them by a level-band factor from
 * CalcLevelHosei and by ItemMaster percentages, and writes the real values back to SaveData where
 * other code reads them. The LevelUp methods only update the saved base values. SubEnemyStatusInit
 * also raises GameMaster.bottomSubEnemyStatus on every call, and MainEnemyStatusInit builds the
 * boss from that same value, so the order of calls shapes later enemies.
 */
using System.Numerics;
using UnityEngine;

[System.Serializable]
public class Status {

    // =================================================== //
    // Constants
    // =================================================== //

    // 主人公のステータスを決めるレート
    private const int RATE = 101;

    // たすけぼレート
    private const int SUBRATE = 102;

    // =================================================== //
    // Parameter
    // =================================================== //

    // ユニットの名前
    public string unitName;

    // ユニットのインデックス番号
    public int unitIndex;

    // 現在の移動速度
    [HideInInspector]
    public float now_moveSpeed;

    // 現在のアニメーションスピード
    [HideInInspector]
    public float now_animSpeed;

    // ユニットの現在の体力
    public BigInteger hp = 1;

    // ユニットの現在の攻撃力
    public BigInteger atk = 1;

    // ユニットのコストは、HPを引用する
    public BigInteger cost = 1;

    // ユニットのコスト（大きすぎるので文字列で値を持っておく）
    public string cost_string = "1";

    // レベル補正値（大きすぎるので文字列で値を保持しておく）
    public string hosei_string = "1";

    // ユニットが配置されてからの経過時間
    public float createInterval;

    // 基準となるスピード
        public float kiso_moveSpeed = 0.04f;

    // 基準となるアニメスピード
        public float kiso_animSpeed = 1.0f;

    // ユニットが死んでいるか
    [HideInInspector]
    public bool isDead;

    // ユニットの最大体力
    [HideInInspector]
    public BigInteger maxHp = 1;

    // レベル
    [HideInInspector]
    public int level;

    // ==================================================== //
    // Method
    // ==================================================== //

    // レベル補正値
    private static BigInteger LEVEL_RATE1 = new BigInteger("1");

    private static BigInteger LEVEL_RATE100 = new BigInteger("10");

    private static BigInteger LEVEL_RATE500 = new BigInteger("100");

    private static BigInteger LEVEL_RATE1000 = new BigInteger("2000");

    private static BigInteger LEVEL_RATE2000 = new BigInteger("50000");

    private static BigInteger LEVEL_RATE5000 = new BigInteger("1000000");

    private static BigInteger LEVEL_RATE10000 = new BigInteger("100000000");

    private static BigInteger LEVEL_RATE100000 = new BigInteger("100000000000");

    /// <summary>
    /// レベルでどのレートにするかを決める
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private BigInteger CalcLevelHosei(int level)
    {
        BigInteger Hosei = new BigInteger("1");


        // Bands are half-open: level 99 gives 1, 100 gives 10, 750 gives 100, and 100000 or more
        // gives the top band.
        if (level < 100)
        {
            Hosei = LEVEL_RATE1;
        }

        else if (level >= 100 && level < 500)
        {
            Hosei = LEVEL_RATE100;
        }

        else if (level >= 500 && level < 1000)
        {
            Hosei = LEVEL_RATE500;
        }

        else if (level >= 1000 && level < 2000)
        {
            Hosei = LEVEL_RATE1000;
        }

        else if (level >= 2000 && level < 5000)
        {
            Hosei = LEVEL_RATE2000;
        }

        else if (level >= 5000 && level < 10000)
        {
            Hosei = LEVEL_RATE5000;
        }

        else if (level >= 10000 && level < 100000)
        {
            Hosei = LEVEL_RATE10000;
        }

        else if (level >= 100000)
        {
            Hosei = LEVEL_RATE100000;
        }

        return Hosei;

    }

    // 次のレベルアップに必要なお金を算出（およそ）
    public BigInteger GetCost()
    {

        // Uses the band of the next level, so at level 99 the cost is hp times 10.
        return hp *
            CalcLevelHosei(level + 1);

    }

    public void NewMainStatusInit(int level)
    {

        this.level = level;

        BigInteger Hosei = CalcLevelHosei(level);

        hp = SavableSingleton<SaveData>.Instance.nowHeroHp;
        atk = SavableSingleton<SaveData>.Instance.nowHeroAtk;
        // cost is taken from the saved hp before the band factor is applied.
        cost = hp *
            CalcLevelHosei(level + 1);

        hp = hp * Hosei;
        atk = atk * Hosei;

        // たすけぼ全体の強化補正値
        BigInteger fHp = new BigInteger("0");
        BigInteger fAtk = new BigInteger("0");

        // The real hp and atk of the first subUnitMaxIndex helpers are summed and scaled by
        // ability levels 2 and 3 as percentages; for example, 1000 total hp at ability level 20
        // adds 200.
        for (int i = 0; i < SavableSingleton<SaveData>.Instance.subUnitMaxIndex; i++)
        {
          fHp   += SavableSingleton<SaveData>.Instance.subUnitStatusList[i].realNowHp;
          fAtk  += SavableSingleton<SaveData>.Instance.subUnitStatusList[i].realNowAtk;
        }

        fHp = fHp * SavableSingleton<SaveData>.Instance.abilityLevelList[2] / 100;
        fAtk = fAtk * SavableSingleton<SaveData>.Instance.abilityLevelList[3] / 100;

        // Item multipliers are percentages, truncated after each division; hp also gets a fixed
        // factor of 3.
        hp = hp * ItemMaster.Item2_MainHPRate / 100 * 3 * ItemMaster.Item11_FriendAmountPower / 100 + fHp;

        atk = atk * ItemMaster.Item0_MainPowerRate / 100 + fAtk;

        float animBuff = level * 0.0005f ;

        // The level speed bonus is 0.0005 per level and stops at 1.3, which is reached at level
        // 2600.
        if (animBuff > 1.3f) animBuff = 1.3f;

        // Base speed is scaled by Application.targetFrameRate / 100; at 60 with no item bonus this
        // is 0.04 * 60 / 100 = 0.024 before the level bonus.
        now_moveSpeed = (kiso_moveSpeed + ItemMaster.Item4_MainMoveSpeed) * Application.targetFrameRate / 100 + animBuff;

        maxHp = hp;

        // The final values are stored in SaveData as the hero's real stats.
        SavableSingleton<SaveData>.Instance.nowRealHeroHp = hp;
        SavableSingleton<SaveData>.Instance.nowRealHeroAtk = atk;

    }

    public void MainUnitLevelUp(int level)
    {
        this.level = level;

        BigInteger Hosei = CalcLevelHosei(level);

        // Example: saved hp 100, hosei_string "1" and level 10 give (100 + 1) * 101 / 100 = 102,
        // plus 10 * 1 * 2 = 20, so 122; atk gets level * Hosei without the factor 2. This
        // instance's own stats are not changed.
        SavableSingleton<SaveData>.Instance.nowHeroHp = (SavableSingleton<SaveData>.Instance.nowHeroHp + 
                    new BigInteger(hosei_string)) * RATE / 100 + level * Hosei * 2;
        SavableSingleton<SaveData>.Instance.nowHeroAtk = (SavableSingleton<SaveData>.Instance.nowHeroAtk +
                    new BigInteger(hosei_string)) * RATE / 100 + level * Hosei;

    }

    public void SubUnitLevelUp(int index, int level)
    {
        this.level = level;

        BigInteger Hosei = CalcLevelHosei(level);
        // Helpers grow by 102% and add three times level * Hosei to both hp and atk.
        SavableSingleton<SaveData>.Instance.subUnitStatusList[index].nowHp = (
            SavableSingleton<SaveData>.Instance.subUnitStatusList[index].nowHp +
                    new BigInteger(hosei_string)) * 
                    SUBRATE / 100 + level * Hosei * 3;
        SavableSingleton<SaveData>.Instance.subUnitStatusList[index].nowAtk 
            = (SavableSingleton<SaveData>.Instance.subUnitStatusList[index].nowAtk +
                    new BigInteger(hosei_string)) * 
                    SUBRATE / 100 + level * Hosei * 3;

    }

    // キャラステータスの新規作成
    public void NewSubStatusInit(int level)
    {

        this.level = level;

        BigInteger Hosei = CalcLevelHosei(level);

        hp = SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].nowHp;
        atk = SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].nowAtk;
        // The helper's cost also adds the fixed cost_string amount.
        cost = (hp *
            CalcLevelHosei(level + 1)) + new BigInteger(cost_string);

        hp = hp * Hosei;
        atk = atk * Hosei;

        atk = atk * ItemMaster.Item1_SubUnitPowerRate / 100 * ItemMaster.Item13_MoveWorldSubPower / 100;
        hp = hp * ItemMaster.Item3_SubHPRate / 100 * 3;

        float animBuff = level * 0.0005f;

        // The helper speed bonus stops at 1, which is reached at level 2000.
        if (animBuff > 1) animBuff = 1;

        now_moveSpeed = (kiso_moveSpeed + ItemMaster.Item5_SubMoveSpeed) * Application.targetFrameRate / 100 + animBuff;

        maxHp = hp;

        SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].realNowHp = hp;
        SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].realNowAtk = atk;
    }

    // ボス敵のステータスの初期化
    public void MainEnemyStatusInit(int level)
    {
        this.level = level;
        // The boss reads bottomSubEnemyStatus without changing it. Example: 100 at level 5 gives
        // 100 * 11 / 10 + 10 = 120, so atk 240 and hp 2040, each times its item value.
        BigInteger wkStatus =
            GameMaster.bottomSubEnemyStatus * 11 / 10 + level * 2;
        atk = wkStatus * 2 * ItemMaster.Item7_MainEnemyPowerDown;
        hp = wkStatus * 17 * ItemMaster.Item9_MainEnemyHPDown;
        cost = GameMaster.bottomSubEnemyStatus * 10;
        maxHp = hp;
    }

    // たすけぼスの初期化
    public void SubEnemyStatusInit(int level, bool treasureBool)
    {
        this.level = level;

        // Each call sets the shared base to 130% of itself plus twice the level, so with positive
        // values it grows with every call.
        GameMaster.bottomSubEnemyStatus = GameMaster.bottomSubEnemyStatus * 13 / 10 + level * 2;

        atk = GameMaster.bottomSubEnemyStatus * ItemMaster.Item6_SubEnemyPowerDown / 100;
        hp = GameMaster.bottomSubEnemyStatus * 17 / 10 * ItemMaster.Item8_SubEnemyHPDown / 100;

        // Example: base 140 gives cost 140 / 47 + 10 = 12; a treasure enemy then scales it by
        // Item22 as a percent.
        cost =  GameMaster.bottomSubEnemyStatus / 47 + 10;

        if (treasureBool)
        {
            cost = cost * ItemMaster.Item22_SubEnemyTreasureRate / 100;
        }

        maxHp = hp;
    }


}
