/*
 * Persistent game state, loaded and saved as one JSON document through SavableSingleton. Large
 * currencies and stats are BigInteger, so the JSON stores them as strings. The classes after it
 * are plain field holders used inside it.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class SaveData : SavableSingleton<SaveData>
{
  /// <summary>
  /// Number of past resets; ContentReset squares it to price the next reset.
  /// </summary>
  public int resetAmount = 0;

  /// <summary>
  /// Compared against each upgrade row's price to enable its button.
  /// </summary>
  public System.Numerics.BigInteger gold = new System.Numerics.BigInteger("0");
  public System.Numerics.BigInteger takeOverGold = new System.Numerics.BigInteger("0");

  public System.DateTime beforeDataTime = System.DateTime.Now;

  public int allFriendCount = 0;

  public int totalPlayTimeSeconds = 0;

  public int timeBug = 0;
  public int beforePlayTimeInt = 0;

  /// <summary>
  /// Orb count, raised by treasure redemption and by purchases.
  /// </summary>
  public int ticket = 0;

  public int nowMainStage = 1;
  public int nowSubStage = 1;

  public int heroLevel = 1;
  public int heroMaxAmount = 10;
  public int heroCreateAmount = 1;//叩いたときに出てくる勇者の数
  public System.Numerics.BigInteger nowHeroHp = new System.Numerics.BigInteger("1");
  public System.Numerics.BigInteger nowHeroAtk = new System.Numerics.BigInteger("1");
  public System.Numerics.BigInteger nowRealHeroHp = new System.Numerics.BigInteger("1");
  /// <summary>
  /// Bullet scales its damage from this value.
  /// </summary>
  public System.Numerics.BigInteger nowRealHeroAtk = new System.Numerics.BigInteger("1");

  public System.Numerics.BigInteger bossNowHp = new System.Numerics.BigInteger("0");
  public int bossHpDamaged = 0;

  public int[] abilityLevelList = new int[ 10 ];
  /// <summary>
  /// One slot per ContentSkill index 0 to 3; Bullet reads slot 2's level for its damage.
  /// </summary>
  public SkillData[] skillDataList = new SkillData[ 4 ];

  public int subUnitMaxIndex = 0;
  public MainBossData[] mainBossDataList = new MainBossData[ 100 ];

  public System.Numerics.BigInteger nowEnemyStatus = new System.Numerics.BigInteger("1");
  public float subEnemyCreateInterval = 5f;
  public SubUnitSaveStatus[] subUnitStatusList = new SubUnitSaveStatus[ 50 ];

  public ItemSaveData[] itemSaveDataList = new ItemSaveData[ 100 ];
  /// <summary>
  /// Held treasures that ItemMaster.CallGetItem redeems front first: values under 100 are item
  /// indices, and larger ones encode an orb count plus 99.
  /// </summary>
  public List<int> haveTreasureList = new List<int>();
  public int[] selectTreasureImageList = new int[ 4 ];
}

public class SkillData
{
  public int skillLevel = 0;
  public float limitTime = 30f;
  public float waitTime = 600f;
}

public class SubUnitSaveStatus
{
  public int level;
  public bool isOpendBool;
  public System.Numerics.BigInteger nowHp = new System.Numerics.BigInteger("1");
  public System.Numerics.BigInteger nowAtk = new System.Numerics.BigInteger("1");
  public System.Numerics.BigInteger realNowHp = new System.Numerics.BigInteger("1");
  public System.Numerics.BigInteger realNowAtk = new System.Numerics.BigInteger("1");
}

public class UserLogData
{

}

public class MainBossData
{
  public int winCount = 0;
  public bool isIchigeki = false;
}

/// <summary>
/// Saved state for one slot in itemSaveDataList.
/// </summary>
public class ItemSaveData
{
  public bool isGotBool;
  public int level = 1;
}
