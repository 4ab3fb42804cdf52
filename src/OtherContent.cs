/*
 * Runs one ticket-shop entry. Each frame the button is enabled only when the saved ticket count
 * covers amount. UseTicket spends the tickets and runs one of four rewards picked by index: gold,
 * zero wait on every skill, a character gacha, or an item gacha. The gold reward comes from the
 * static addGold, which AddGoldInit recomputes from the saved enemy status and which is shared by
 * all instances. After a purchase, enableBool and enableTimer hold the button off for about two
 * seconds, and UseTicket writes the save last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class OtherContent : MonoBehaviour {

    public Text discText;
    public GameObject image;
    public GameObject button;
    public Text amountText;

    public int index;
    public int amount;

    public GameObject otherDialog;
    /// <summary>
    /// Shared by every instance and set by AddGoldInit, which each Start calls, so it holds the
    /// result of the latest call.
    /// </summary>
    public static BigInteger addGold = new BigInteger("0");
    private static string addGoldString;

    /// <summary>
    /// Counts seconds since the last purchase while enableBool is true; CheckButton clears both
    /// once 2 seconds have passed.
    /// </summary>
    private float enableTimer = 0f;
    private bool enableBool = false;

    // Use this for initialization
    void Start () {
        AddGoldInit();
        amountText.text = amount + "個";
    }
	
	// Update is called once per frame
	void Update () {
        CheckButton();
	}

    public void UseTicket()
    {
        // Tickets are taken before the reward runs; an index outside 0 to 3 spends them with no
        // reward.
        SavableSingleton<SaveData>.Instance.ticket -= amount;

        if (index == 0)
        {
            Press0();
        }
        else if (index == 1)
        {
            Press1();
        } else if (index == 2) {
            Press2();
        } else if (index == 3) {
            Press3();
        }

        // On its own the ticket check in CheckButton would re-enable the button next frame, so
        // enableBool starts the two-second hold.
        button.GetComponent<Button>().interactable = false;
        enableBool = true;
        SavableSingleton<SaveData>.Instance.Save();
    }

    public static void AddGoldInit()
    {
        // Example: nowEnemyStatus 10 gives 10 * 30000 + 900000 = 1200000 gold.
        addGold = SavableSingleton<SaveData>.Instance.nowEnemyStatus * 30000 + 900000;
        addGoldString = DamageText.DamageTextChanger(addGold);
    }

    private void CheckButton()
    {
        if (index == 0)
        {
            discText.text = "ゴールドを" + addGoldString + "追加する。";
        }

        // This check sets interactable every frame, so the hold block below must come after it to
        // override it.
        if (amount > SavableSingleton<SaveData>.Instance.ticket)
        {
            button.GetComponent<Button>().interactable = false;
        }
        else
        {
            button.GetComponent<Button>().interactable = true;
        }

        //アイテムガチャを引いたときに一定時間ボタンを固定
        if (enableBool)
        {
            enableTimer = enableTimer + Time.deltaTime;
            if (enableTimer < 2)
            {
                button.GetComponent<Button>().interactable = false;
            }
            else
            {
                enableTimer = 0f;
                enableBool = false;
            }
        }
    }

    private void Press0()
    {
        // Adds the cached addGold, so a later AddGoldInit call changes this reward for every
        // instance.
        SavableSingleton<SaveData>.Instance.gold = SavableSingleton<SaveData>.Instance.gold + addGold;
        otherDialog.SetActive(true);
        otherDialog.GetComponent<OtherDialog>().OtherDialogInit(
            image.GetComponent<Image>().sprite,
            "大量ゴールド","ゴールドを" + addGoldString + "追加しました。");
    }

    private void Press1()
    {
        //オーバーロードチケットを引いたときの動作
        for (int i = 0; i < SavableSingleton<SaveData>.Instance.skillDataList.Length; i++) {
            // With waitTime 0, the remaining cooldown that SkillButton computes from waitTime
            // drops to zero or below, so idle skill buttons enable.
            SavableSingleton<SaveData>.Instance.skillDataList[i].waitTime = 0;
        }
        otherDialog.SetActive(true);
        otherDialog.GetComponent<OtherDialog>().OtherDialogInit(
            image.GetComponent<Image>().sprite,
            "オーバードライブ", "スキルの発動準備完了！");
    }

    private void Press2() {
        //キャラクター生成ガチャを引いたときの動作
        GetComponent<Gacya>().StartGacyaAnim();
    }

    private void Press3() {
        //アイテムガチャを引いたときの動作
        FindObjectOfType<ItemMaster>().CallGacyaItem();
    }
}
