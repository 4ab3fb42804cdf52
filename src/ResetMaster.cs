using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script of the "Reset" scene: new progress that keeps the orbs, items, chests and Item28's share
/// of the gold, then the main scene again.
/// </summary>
public class ResetMaster : MonoBehaviour
{
    void Start()
    {
        SaveData old = SavableSingleton<SaveData>.Instance;
        int ticket = old.ticket;
        ItemSaveData[] items = old.itemSaveDataList;
        List<int> treasures = old.haveTreasureList;
        int resetAmount = old.resetAmount + 1;
        // Item28 keeps that percent of the gold.
        System.Numerics.BigInteger takeOverGold = old.gold * ItemMaster.Item28_NoneResetGoldLevel / 100;

        old.Reset();

        SaveData data = SavableSingleton<SaveData>.Instance;
        data.ticket = ticket;
        data.itemSaveDataList = items;
        data.haveTreasureList = treasures;
        data.resetAmount = resetAmount;
        data.takeOverGold = takeOverGold;
        data.gold = takeOverGold;
        data.Save();
        Application.LoadLevel("Main");
    }
}
