/*
 * Sets up a sub-stage panel. StageInit writes the stage number into the child Text and rolls each
 * enemy in subEnemyList as either a treasure bonus or a normal enemy, whose sprite depends on how
 * far into the current main stage this stage is. It also sets up the optional chest. The child
 * button, found in Awake and wired in Start, calls CreateMainUnit, which spawns units and moves
 * them into this sub-stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubStage : MonoBehaviour {

    public Transform[] subEnemyList;
    public GameObject treasureObject;

    private Button createButton;
    int count = 0;

	// Use this for initialization
	void Awake () {
        // The child must be named MainUnitCreateButton; Awake finds it so that Start can add the
        // listener.
        createButton = transform.FindChild("MainUnitCreateButton").GetComponent<Button>();
	}

    void Start()
    {
        createButton.onClick.AddListener(CreateMainUnit);
    }

    // Update is called once per frame
    void Update () {
	}

    public void TestButton() {
        count++;
        Debug.Log("押した" + count);
    }

    public void CreateMainUnit()
    {
        // ContentUnit.isSubed is true only while this loop runs.
        ContentUnit.isSubed = true;
        SoundManager.Instance.PlaySE(1);
        for (int i = 0; i < ItemMaster.Item29_HeroOneTapCreateAmount; i++)
        {
            GameObject instanceUnit = GameMaster.static_contentUnit.CreaterUnit();
            // CreaterUnit can return null, and then that pass adds nothing.
            if (instanceUnit != null)
            {
                ContentUnit.ChangeSubContent(instanceUnit, transform);
                GameObject instanceEffect = GameMaster.createPool.GetInstance();
                if (instanceEffect != null)
                {
                    SpriteRenderer instanceEffectRenderer = instanceEffect.GetComponentInChildren<SpriteRenderer>();
                    // The spawn effect is drawn on the Sub sorting layer at order 3, parented to
                    // the sub effect canvas at the unit's position.
                    instanceEffectRenderer.sortingLayerName = "Sub";
                    instanceEffectRenderer.sortingOrder = 3;
                    instanceEffect.transform.SetParent(GameMaster.subEffectCanvas);
                    instanceEffect.transform.position = instanceUnit.transform.position;
                }
            }
        }
        ContentUnit.isSubed = false;
    }

    public void StageInit(int stageNum) {
        transform.FindChild("Text").GetComponent<Text>().text = "" + stageNum;
        SetSubEnemy(stageNum);
        if (treasureObject != null)
        {
            treasureObject.GetComponent<TreasureObject>().SubTreasureInit(stageNum);
        }
    }

    private void SetSubEnemy(int stageNum) {
        for (int i = 0; i < subEnemyList.Length; i++) {
            subEnemyList[i].GetComponent<SubEnemy>().SetEnemyEnable(true);
            //1割くらいの確率で宝箱に差し替える。ボーナス
            int rand = Random.Range(0, 100);
            // The roll is 0 to 99, so a rate of 10 turns about one enemy in ten into a treasure,
            // loaded with the second argument true.
            if (rand < ItemMaster.Item21_SubEnemyChangeTreasureRate)
            {
                subEnemyList[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("SubEnemy/999");
                // Each slot's status is seeded with stageNum + i, so later slots get higher
                // values.
                subEnemyList[i].GetComponent<SubEnemy>().status.SubEnemyStatusInit(stageNum + i, true);
            } else {
            // Position inside the current main stage. Example: nowMainStage 3 and stageNum 28 give
            // 28 - 20 = 8, which picks sprites 300 to 320.
            int nowSubStage = stageNum - (SavableSingleton<SaveData>.Instance.nowMainStage - 1) * 10;
            string spritePath = "000";
            if (nowSubStage <= 7)
            {
                int randSpriteNum = Random.Range(0, 52);
                spritePath = string.Format("SubEnemy/{0:000}", randSpriteNum);
            } else if (nowSubStage == 8 || nowSubStage == 9) {
                int randSpriteNum = Random.Range(300, 321);
                spritePath = string.Format("SubEnemy/{0:000}", randSpriteNum);
            }
            else {
                // Example: nowMainStage 4 and i 1 give (12 - 3 + 1) % 114 + 500 = 510, loading
                // SubEnemy/510.
                spritePath = string.Format("SubEnemy/{0:000}", (SavableSingleton<SaveData>.Instance.nowMainStage*3 - 3 + i)%114 + 500);
            }

          
            subEnemyList[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(spritePath);
            subEnemyList[i].GetComponent<SubEnemy>().status.SubEnemyStatusInit(stageNum + i, false);
            }
            subEnemyList[i].GetComponent<SubEnemy>().SubEnemyInit();
        }
        // One save after every enemy is set.
        SavableSingleton<SaveData>.Instance.Save();
    }
}
