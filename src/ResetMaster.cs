using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script of the "Reset" scene: new progress that keeps the orbs, items and chests, then the main
/// scene again.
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

        old.Reset();

        SaveData data = SavableSingleton<SaveData>.Instance;
        data.ticket = ticket;
        data.itemSaveDataList = items;
        data.haveTreasureList = treasures;
        data.resetAmount = resetAmount;
        data.Save();
        Application.LoadLevel("Main");
    }
}
