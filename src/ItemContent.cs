using UnityEngine;

/// <summary>
/// One item row: an owned item sets its ItemMaster value from the starting value, a step per level.
/// </summary>
public class ItemContent : MonoBehaviour
{
    public string itemName;
    [Multiline] public string description;
    public Sprite image;

    private int index;

    /// <summary>
    /// i indexes both the save list and the switch, 0–29. Unowned items leave their ItemMaster
    /// value untouched.
    /// </summary>
    public void ItemInit(int i)
    {
        index = i;
        ItemSaveData data = SavableSingleton<SaveData>.Instance.itemSaveDataList[i];
        if (data == null || !data.isGotBool)
        {
            return;
        }
        int level = data.level;
        switch (i)
        {
            // Percent-style rates start at 100 and gain 10 per level, so level 3 gives 130.
            case 0: ItemMaster.Item0_MainPowerRate = 100 + level * 10; break;
            case 1: ItemMaster.Item1_SubUnitPowerRate = 100 + level * 10; break;
            case 2: ItemMaster.Item2_MainHPRate = 100 + level * 10; break;
            case 3: ItemMaster.Item3_SubHPRate = 100 + level * 10; break;
            case 4: ItemMaster.Item4_MainMoveSpeed = level * 0.01f; break;
            case 5: ItemMaster.Item5_SubMoveSpeed = level * 0.01f; break;
            // Enemy reductions lose 2 per level, so level 5 gives 90.
            case 6: ItemMaster.Item6_SubEnemyPowerDown = 100 - level * 2; break;
            case 7: ItemMaster.Item7_MainEnemyPowerDown = 100 - level * 2; break;
            case 8: ItemMaster.Item8_SubEnemyHPDown = 100 - level * 2; break;
            case 9: ItemMaster.Item9_MainEnemyHPDown = 100 - level * 2; break;
            case 10: ItemMaster.Item10_SubEnemyHeelingInterval = 5f + level * 0.5f; break;
            case 11: ItemMaster.Item11_FriendAmountPower = 100 + level * 10; break;
            case 12: ItemMaster.Item12_SubEnemyHeelingPower = 100 + level * 10; break;
            case 13: ItemMaster.Item13_MoveWorldSubPower = 100 + level * 10; break;
            // Level 2 gives 0.03 + 0.06 = 0.09.
            case 14: ItemMaster.Item14_SubEnemyReInitTime = 0.03f + level * 0.03f; break;
            // Items 15 to 17 set the percent bands that CreaterUnit rolls against.
            case 15: ItemMaster.Item15_MainSuperCreateRate1 = level; break;
            case 16: ItemMaster.Item16_MainSuperCreateRate2 = level; break;
            case 17: ItemMaster.Item17_MainSuperCreateRate3 = level; break;
            case 18: ItemMaster.Item18_Super1_AbilityRate = 500 + level * 100; break;
            case 19: ItemMaster.Item19_Super2_AbilityRate = 2000 + level * 200; break;
            case 20: ItemMaster.Item20_Super3_AbilityRate = 10000 + level * 1000; break;
            case 21: ItemMaster.Item21_SubEnemyChangeTreasureRate = 1 + level; break;
            case 22: ItemMaster.Item22_SubEnemyTreasureRate = 300 + level * 30; break;
            case 23: ItemMaster.Item23_HeroMaxAddAmount = level; break;
            case 24: ItemMaster.Item24_GetGoldRateUp_Boss = level * 10; break;
            case 25: ItemMaster.Item25_GetGoldRateUp_Boss_Hit = level * 10; break;
            case 26: ItemMaster.Item26_GetGoldRateUp_SubEnemy = level * 10; break;
            case 27: ItemMaster.Item27_GetGoldRateUp_Ichigeki = 1 + level; break;
            case 28: ItemMaster.Item28_NoneResetGoldLevel = level; break;
            case 29: ItemMaster.Item29_HeroOneTapCreateAmount = 1 + level; break;
        }
    }

    // Owns the item or adds a level, applies it and shows it in the news dialog.
    public void GetItem()
    {
        ItemSaveData data = SavableSingleton<SaveData>.Instance.itemSaveDataList[index];
        if (data == null || !data.isGotBool)
        {
            // The first get creates the entry at ItemSaveData's starting level; later gets add one
            // level.
            data = new ItemSaveData();
            data.isGotBool = true;
            SavableSingleton<SaveData>.Instance.itemSaveDataList[index] = data;
        }
        else
        {
            data.level++;
        }
        // The new level is applied before the dialog shows it.
        ItemInit(index);

        DialogContent content = new DialogContent();
        content.image = image;
        content.titleText = itemName + " Lv." + data.level;
        content.discText = description;
        // Rows 0–9 give 1, rows 10–19 give 2, and rows 20–29 give 3.
        content.rareRate = index / 10 + 1;
        FindObjectOfType<GameMaster>().newsDialog.GetComponent<NewsDialog>().DialogInit(content);
    }
}
