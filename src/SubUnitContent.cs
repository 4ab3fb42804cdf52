/*
 * One row in the sub-unit list, extending ContentUnit: it shows a unit's level, spawn interval and
 * progress bar, spawns that unit into the sub area on schedule, and sells level-ups for gold.
 * SubUnitMaster calls CallInitOfParent once at start to link the row to the Character on
 * subUnitObject. After that it calls Init and CreateCheck every third frame with its running
 * timer. Rows past subUnitMaxIndex are hidden, and unopened rows show infoClosePanel and a black
 * image until the first level-up opens them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class SubUnitContent : ContentUnit {
    //インスペクター情報

    //下に表示されるインターバル時間
    public GameObject intervalText;
    //バー
    public GameObject createBar;
    //情報欄
    public GameObject infoClosePanel;
    public GameObject newImage;
    public GameObject subUnitObject;

    //生成スパン
    [HideInInspector]
    public float createInterval = 10f;

    //作成関連
    private int createCount = 1;

    int unitIndex;

    private Sprite[] imageList;

    void Awake()
    {
        imageList = subUnitObject.GetComponent<Character>().imageList;
    }

    void Start () {
	}

    public void CallInitOfParent()
    {
        status = subUnitObject.GetComponent<Character>().status;
        unitIndex = status.unitIndex;
        newImage.SetActive(false);
        // If Init throws on a null save entry, a new SubUnitSaveStatus is stored and the display
        // waits for SubUnitMaster's next Init call.
        try
        {
            Init();
        }
        catch (System.NullReferenceException)
        {
            SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex] = new SubUnitSaveStatus();
        }
        // Ability level 1 cuts the interval by that percentage. Example: status interval 10 and
        // level 20 give 10 - 0.2 * 10 = 8 seconds.
        createInterval = status.createInterval - SavableSingleton<SaveData>.Instance.abilityLevelList[1] / 100f * status.createInterval;
        unitImage.GetComponent<Image>().sprite = subUnitObject.GetComponent<Character>().GetSpriteImage();
    }

    void Update()
    {
    }

	//　毎回呼ばれる
	public override void Init () {
        status.NewSubStatusInit(SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level);
        ContentInit(status);
        CheckButtonEnable();
    }

    public override void ContentInit(Status status) {
       
        base.ContentInit(status);
        unitLevelText.text = "Lv." + status.level;
        if (unitIndex > SavableSingleton<SaveData>.Instance.subUnitMaxIndex)
        {
            // A unit index above subUnitMaxIndex hides its row.
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
        if (SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].isOpendBool)
        {
            infoClosePanel.SetActive(false);
            unitImage.GetComponent<Image>().color = new Color(255, 255, 255);
        } else {
            infoClosePanel.SetActive(true);
            unitImage.GetComponent<Image>().color = new Color(0, 0, 0);
           
        }
        createInterval = status.createInterval - SavableSingleton<SaveData>.Instance.abilityLevelList[1] / 100f * status.createInterval;
        intervalText.GetComponent<Text>().text = createInterval.ToString("F1") + " sec";
    }

    public void CreateCheck(float timer) {
        // Fraction left until the next spawn. Example: createInterval 8, createCount 3 and timer
        // 20 give -(20 - 24) / 8 = 0.5 of the bar.
        float percent = -(timer - (createCount * createInterval))/createInterval;
        createBar.GetComponent<RectTransform>().localScale = new Vector3(percent, 1, 1);
        // At most one spawn per call, even when the timer is several intervals ahead.
        if (timer >= createInterval * createCount)
        {
            // createCount advances whether or not the unit is opened, so opening it later does not
            // release a backlog of spawns.
            createCount++;
            if (SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].isOpendBool)
            {
                Create();
            }
        }
    }

	public void Create() 
    {
        // The pool can return null, and then nothing spawns and subCount stays unchanged.
        GameObject instanceUnit = GameMaster.subUnitPool.GetInstance();
       
        if (instanceUnit != null)
        {
            Header.subCount++;
            instanceUnit.tag = "SubUnit";
            instanceUnit.transform.SetParent(GameMaster.subCreatePoint);
            instanceUnit.transform.position = MakeRandomPoint(GameMaster.subCreatePoint.position, 0.3f);
            Character character = instanceUnit.GetComponent<Character>();
            // The pooled Character gets this row's imageList so it shows this unit's sprites.
            character.imageList = imageList;
            GameObject instanceEffect = GameMaster.createPool.GetInstance();
            if (instanceEffect != null)
            {
                instanceEffect.transform.SetParent(GameMaster.subEffectCanvas);
                SpriteRenderer instanceEffectRenderer = instanceEffect.GetComponentInChildren<SpriteRenderer>();
                instanceEffectRenderer.sortingLayerName = "SubText";
                instanceEffect.transform.position = instanceUnit.transform.position;
            }
            // InstanceStatusInit runs after parenting and placement.
            instanceUnit.GetComponent<Character>().InstanceStatusInit(status);
        }
	}

    public override void UnitLevelUp()
    {
        SoundManager.Instance.PlaySE(2);
        // The cost is deducted before the level changes.
        Header.AddGold(-subUnitObject.GetComponent<Character>().status.cost);
        // The first purchase opens the unit: level 1, subUnitMaxIndex moved one past it so the
        // next row shows, friend count raised, and the footer NEW mark cleared.
        if (!SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].isOpendBool)
        {
            SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level = 1;
            SavableSingleton<SaveData>.Instance.subUnitMaxIndex = status.unitIndex + 1;
            SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].isOpendBool = true;
            SavableSingleton<SaveData>.Instance.allFriendCount++;
            infoClosePanel.SetActive(false);
            status.SubUnitLevelUp(unitIndex, 1);
            newImage.SetActive(false);
            FooterContents.footerButtonNewBool[1] = false;
        } else {
            SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level++;
            status.SubUnitLevelUp(unitIndex, SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level);
        }
        SavableSingleton<SaveData>.Instance.Save();

        ContentInit(status);
        CheckLevelUpButton(false);
    }

    public override void UnitSuperLevelUpLeft()
    {
        SoundManager.Instance.PlaySE(2);
        // Stores the level CalcSuperLevelUp reached, which has already deducted the gold; magniInt
        // comes from ContentUnit.
        SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level = CalcSuperLevelUp(magniInt);
        SavableSingleton<SaveData>.Instance.Save();
        CheckLevelUpButton(false);
    }

    public override void UnitSuperLevelUpRight()
    {
        SoundManager.Instance.PlaySE(2);
        SavableSingleton<SaveData>.Instance.subUnitStatusList[unitIndex].level = CalcSuperLevelUp(magniInt * 10);
        SavableSingleton<SaveData>.Instance.Save();
        CheckLevelUpButton(false);
    }

    /// <summary>
    /// Levels up to the next multiple of amount while the gold covers each level.
    /// Example: level 23, amount 10 goes up to 30.
    /// </summary>
    public override int CalcSuperLevelUp(int amount)
    {
        BigInteger totalNeedGold = new BigInteger();
        int level = status.level;
        int remainder = level % amount;
        // A level already on a multiple has remainder 0 and takes a full step, so level 30 with
        // amount 10 aims for 40.
        int levelCount = amount - remainder;
        // Each step adds status.cost before SubUnitLevelUp runs. The loop stops early when the
        // running total plus the next cost would exceed the saved gold.
        for (int endLevel = level + levelCount; level < endLevel && totalNeedGold + status.cost <= SavableSingleton<SaveData>.Instance.gold; level++)
        {
            totalNeedGold = totalNeedGold + status.cost;
            status.SubUnitLevelUp(unitIndex, level + 1);
        }
        // Gold is deducted once for the whole batch; if no level is affordable, the total stays 0
        // and the level comes back unchanged.
        Header.AddGold(-totalNeedGold);
        return level;
    }

    public void CreateSpeedUp()
    {
        // Any earlier repeating Create schedule is cancelled first, so only one runs.
        CancelInvoke("Create");
        // Example: 0.4 becomes -0.1, and both the interval and the first delay become 0.1; 0.55
        // gives a first delay of 0.05 that then repeats every 0.1.
        createInterval -= 0.5f;

        float calcCreateInterval = createInterval;
        if (createInterval <= 0.1f)
        {
            createInterval = 0.1f;
        }
        if (calcCreateInterval <= 0)
        {
            calcCreateInterval = 0.1f;
        }

        InvokeRepeating("Create", calcCreateInterval, createInterval);
    }

    //ゴールドが足りているかチェックして、ボタンを有効にする
    public override void CheckButtonEnable() {
        // Level-up is allowed only when gold covers the cost and the unit index is within
        // subUnitMaxIndex.
        if (subUnitObject.GetComponent<Character>().status.cost > SavableSingleton<SaveData>.Instance.gold
            || SavableSingleton<SaveData>.Instance.subUnitMaxIndex  < status.unitIndex)
        {
            CheckLevelUpButton(false);
        }
        else
        {
            //発見する前にUnitTableが有効になっているので、もし発見したName表示ボタン表示
            if (SavableSingleton<SaveData>.Instance.subUnitMaxIndex <= status.unitIndex)
            {
                // In this branch the index is at most subUnitMaxIndex, so the condition above
                // holds only on equality: the newest row, marked NEW with footer button 1 flagged.
                newImage.SetActive(true);
                FooterContents.footerButtonNewBool[1] = true;
            }
            CheckLevelUpButton(true);
        }

        // The bulk buttons unlock by level: the left one at 10 and the right one at 100.
        if (status.level < 10)
        {
            levelUpButtonLeft.SetActive(false);
            levelUpButtonRight.SetActive(false);
        } else if(status.level < 100) {
            levelUpButtonLeft.SetActive(true);
            levelUpButtonRight.SetActive(false);
        } else {
            levelUpButtonLeft.SetActive(true);
            levelUpButtonRight.SetActive(true);
        }
    }
}
