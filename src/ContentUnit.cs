/*
 * Runs the hero row: every frame it rebuilds the status from the saved hero level, refreshes the
 * labels and decides which level-up buttons show and can be pressed. Level-ups pay gold through
 * Header and save the new level. CreaterUnit takes heroes from a pool into the main area under a
 * count cap and a rarity roll, and helper rows reuse the class by overriding its virtual methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

/// <summary>
/// Hero row: levels the hero up with gold and sends heroes out; base of the helper rows.
/// </summary>
public class ContentUnit : MonoBehaviour
{
    public Status status;
    public GameObject unitImage;
    public Text unitLevelText;
    public Text hpText;
    public Text atkText;
    public Text costText;
    public GameObject levelUpButton;
    public GameObject levelUpButtonLeft;
    public GameObject levelUpButtonRight;
    /// <summary>
    /// The left super level-up steps by this amount and the right one by ten times it, 10 and 100
    /// levels, matching buttons shown from level 10 and level 100.
    /// </summary>
    public int magniInt = 10;

    // The hero prefab, the main area the heroes walk in and its spawn point.
    public GameObject unitPrefab;
    public Transform mainArea;
    public Transform mainCreatePoint;

    // Raised while the sub stage's button is creating heroes.
    public static bool isSubed;

    private Pool unitPool;

    void Awake()
    {
        // The pool is taken once from the prefab and serves every CreaterUnit call.
        unitPool = Pool.GetObjectPool(unitPrefab);
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        // Running Init every frame keeps labels and buttons in step with gold and the saved level,
        // and it re-enables the buttons that a super level-up turned off.
        Init();
    }

    public virtual void Init()
    {
        status.NewMainStatusInit(SavableSingleton<SaveData>.Instance.heroLevel);
        ContentInit(status);
        CheckButtonEnable();
    }

    public virtual void ContentInit(Status status)
    {
        unitLevelText.text = "Lv." + status.level;
        hpText.text = DamageText.DamageTextChanger(status.hp);
        atkText.text = DamageText.DamageTextChanger(status.atk);
        costText.text = DamageText.DamageTextChanger(status.cost);
    }

    public virtual void UnitLevelUp()
    {
        SoundManager.Instance.PlaySE(2);
        // The negative amount pays for the level; the button is only interactable while the cost
        // fits the gold.
        Header.AddGold(-status.cost);
        SavableSingleton<SaveData>.Instance.heroLevel++;
        status.MainUnitLevelUp(SavableSingleton<SaveData>.Instance.heroLevel);
        SavableSingleton<SaveData>.Instance.Save();
        Init();
    }

    public virtual void UnitSuperLevelUpLeft()
    {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.heroLevel = CalcSuperLevelUp(magniInt);
        SavableSingleton<SaveData>.Instance.Save();
        CheckLevelUpButton(false);
    }

    public virtual void UnitSuperLevelUpRight()
    {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.heroLevel = CalcSuperLevelUp(magniInt * 10);
        SavableSingleton<SaveData>.Instance.Save();
        CheckLevelUpButton(false);
    }

    /// <summary>
    /// Levels up to the next multiple of amount while the gold covers each level.
    /// </summary>
    public virtual int CalcSuperLevelUp(int amount)
    {
        BigInteger totalNeedGold = new BigInteger();
        int level = status.level;
        // The target is the next multiple of amount strictly above the current level: level 23
        // with amount 10 gives 23 + 10 - 3 = 30, and level 30 gives 40.
        int endLevel = level + amount - level % amount;
        // A step is taken only if the running total plus the current cost still fits the gold;
        // MainUnitLevelUp then moves status to the next level before the next check. The loop
        // stops at the target or at the first level the gold cannot cover, and the total is paid
        // in one AddGold.
        for (; level < endLevel && totalNeedGold + status.cost <= SavableSingleton<SaveData>.Instance.gold; level++)
        {
            totalNeedGold = totalNeedGold + status.cost;
            status.MainUnitLevelUp(level + 1);
        }
        Header.AddGold(-totalNeedGold);
        return level;
    }

    public virtual void CheckButtonEnable()
    {
        CheckLevelUpButton(status.cost <= SavableSingleton<SaveData>.Instance.gold);

        levelUpButtonLeft.SetActive(status.level >= 10);
        levelUpButtonRight.SetActive(status.level >= 100);
    }

    public void CheckLevelUpButton(bool enable)
    {
        levelUpButton.GetComponent<Button>().interactable = enable;
        levelUpButtonLeft.GetComponent<Button>().interactable = enable;
        levelUpButtonRight.GetComponent<Button>().interactable = enable;
    }

    public static Vector3 MakeRandomPoint(Vector3 point, float range)
    {
        return new Vector3(point.x + Random.Range(-range, range), point.y + Random.Range(-range, range), point.z);
    }

    public static void ChangeMainContent(GameObject unit, Transform point)
    {
        // Relies on GameMaster's shared ContentUnit, which GameMaster.Awake sets; the world
        // position is set after parenting.
        unit.transform.SetParent(GameMaster.static_contentUnit.mainArea);
        unit.transform.position = point.position;
        unit.tag = "MyUnit";
    }

    public static void ChangeSubContent(GameObject unit, Transform parent)
    {
        unit.transform.SetParent(parent);
        // Sub units land within 0.3 of the sub create point in both x and y.
        unit.transform.position = MakeRandomPoint(GameMaster.subCreatePoint.position, 0.3f);
        unit.tag = "SubUnit";
    }

    /// <summary>
    /// A pooled hero in the main area, or null at the hero cap or when the pool is empty. The roll
    /// makes it a GOD (Item17), Special (Item16, Item15) or plain unit.
    /// </summary>
    public GameObject CreaterUnit()
    {
        // The cap is the saved maximum plus Item23's bonus plus two per level of ability 0.
        int maxAmount = SavableSingleton<SaveData>.Instance.heroMaxAmount + ItemMaster.Item23_HeroMaxAddAmount
            + SavableSingleton<SaveData>.Instance.abilityLevelList[0] * 2;
        if (Header.heroCount >= maxAmount)
        {
            return null;
        }
        GameObject unit = unitPool.GetInstance();
        if (unit == null)
        {
            return null;
        }
        // heroCount rises only once the pool has given an object.
        Header.heroCount++;
        ChangeMainContent(unit, mainCreatePoint);
        Character character = unit.GetComponent<Character>();
        // The thresholds add up: with Item17 at 2, Item16 at 5 and Item15 at 10, rolls 0-1 give
        // GOD, 2-6 Special with Item19's rate, 7-16 Special with Item18's rate, and 17-99 a plain
        // unit.
        int rand = Random.Range(0, 100);
        if (rand < ItemMaster.Item17_MainSuperCreateRate3)
        {
            character.InstanceStatusGODInit(status, ItemMaster.Item20_Super3_AbilityRate);
        }
        else if (rand < ItemMaster.Item17_MainSuperCreateRate3 + ItemMaster.Item16_MainSuperCreateRate2)
        {
            character.InstanceStatusSpecialInit(status, ItemMaster.Item19_Super2_AbilityRate);
        }
        else if (rand < ItemMaster.Item17_MainSuperCreateRate3 + ItemMaster.Item16_MainSuperCreateRate2 + ItemMaster.Item15_MainSuperCreateRate1)
        {
            character.InstanceStatusSpecialInit(status, ItemMaster.Item18_Super1_AbilityRate);
        }
        else
        {
            character.InstanceStatusInit(status);
        }
        return unit;
    }
}
