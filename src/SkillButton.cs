/*
 * Runs one skill button's cycle, keyed by skillIndex into the saved skillDataList and the static
 * GameMaster.skillTimeBoolList. PressSkillButton sets the shared flag. Update then counts the
 * active phase down from limitTime and turns on the skill effect on the first active frame. When
 * the count reaches zero, it clears the flag and stores machiTime as waitTime for the cooldown,
 * and once the cooldown runs out the button enables. On quit, the remaining cooldown is saved, or
 * the full machiTime if the skill was active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class SkillButton : MonoBehaviour {

    //スキルボタンのインデックス、それぞれのオブジェクト、それぞれの必要時間
    public int skillIndex;
    //スキルが取得できていない場合に表示する「？」
    public GameObject noneGetImage;
    //スキルが取得できるレベルになった際に表示する「NEW」
    public GameObject newImage;
    //スキルの時間切り替え表示
    public Text timeText;

    //スキルを使用してから待つ時間
    public int machiTime = 300;

    //スキルを発動する時間
    public int constLimit = 30;

    private int timer = 0;
    private int playTimer = 0;
    private float limit = 0;
    private float limit_wait = 0;

    private bool isPressed = false;

    /// <summary>
    /// One flag per skill index, shared by all buttons; Update sets an entry true when that skill
    /// starts.
    /// </summary>
    public static bool[] isUseSkillList = new bool[4];


    void Awake()
    {
        int level = 0;
        try
        {
            level = SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].skillLevel;
        } catch (System.NullReferenceException) {
            SkillData d = new SkillData();
            d.waitTime = machiTime;
            d.limitTime = constLimit;
            SavableSingleton<SaveData>.Instance.skillDataList[skillIndex] = d;
            SavableSingleton<SaveData>.Instance.Save();
        }

        //スキルの有無によって、ボタンのステータスを変更
        if (level == 0)
        {
            noneGetImage.SetActive(true);
            GetComponent<Button>().interactable = false;
            timeText.text = "？";
        }
        else
        {
            noneGetImage.SetActive(false);
            // An owned skill also starts disabled; Update enables it once its cooldown reaches
            // zero.
            GetComponent<Button>().interactable = false;
            timeText.text = "";
        }
    }

    // Use this for initialization
    void Start () {
        timeText.fontSize = 32;
        timeText.color = new Color32(255, 255, 255, 250);
    }
	
	// Update is called once per frame
	void Update () {

        //スキルが取得できているか
        if (SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].skillLevel > 0)
        {
            //スキルボタンを押してから、どれだけの時間スキルが続くか
            if (GameMaster.skillTimeBoolList[skillIndex] == true)
            {
                limit = limit + Time.deltaTime;
                // Seconds left in the active phase, rounded up, so the skill ends at limitTime.
                playTimer = (int)System.Math.Ceiling(SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].limitTime - limit);
                timeText.text = "" + playTimer;

                //スキルを押した瞬間のみ呼ばれる関数
                if (isPressed == false)
                {
                    timeText.fontSize = 46;
                    timeText.color = new Color32(255, 10, 0, 250);
                    newImage.SetActive(false);
                    isPressed = true;
                    GameMaster.skillTimeBoolList[skillIndex] = true;

                    FindObjectOfType<GameMaster>().skillEffectList[skillIndex].SetActive(true);

                    isUseSkillList[skillIndex] = true;
                    GetComponent<Button>().interactable = false;
                }

                //スキル終了
                if (playTimer <= 0)
                {
                    timeText.fontSize = 32;
                    timeText.color = new Color32(255, 255, 255, 150);
           
                    //effectEndの必要ないやつは、省く
                    if (skillIndex != 2)
                    {
                        FindObjectOfType<GameMaster>().skillEffectList[skillIndex].SetActive(false);
                    }

                    GameMaster.skillTimeBoolList[skillIndex] = false;
                  
                    GetComponent<Button>().interactable = false;

                    // The cooldown restarts from the full machiTime, and limit_wait is zeroed so
                    // the else branch counts down from there.
                    SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].waitTime = machiTime;
                    limit_wait = 0;
                }
            } else {
                // limit is cleared here so the next active phase counts from zero.
                limit = 0;
                limit_wait = limit_wait + Time.deltaTime;
                noneGetImage.SetActive(false);
                // Example: waitTime 300 and limit_wait 12.4 give ceil(287.6) = 288 seconds shown.
                timer = (int)System.Math.Ceiling(SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].waitTime - limit_wait);

                if (timer > 0)
                {
                    timeText.text = "" + timer;
                }
                else
                {
                    timeText.text = "";
                    // Clearing isPressed lets the next activation run the one-time start block
                    // again.
                    isPressed = false;
                    GetComponent<Button>().interactable = true;
                }
            }
        }
    }

    public void PressSkillButton()
    {
        SoundManager.Instance.PlaySE(0);
        GameMaster.skillTimeBoolList[skillIndex] = true;
    }

    void OnApplicationQuit()
    {
        if (GameMaster.skillTimeBoolList[skillIndex])
        {
            SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].waitTime = machiTime;
        } else {
            // timer holds the last whole seconds of cooldown shown, so a restart resumes from
            // there.
            SavableSingleton<SaveData>.Instance.skillDataList[skillIndex].waitTime = timer;
        }
        SavableSingleton<SaveData>.Instance.Save();
    }

    public void SkillOpenInit() {
        // With limit_wait at machiTime, any waitTime up to machiTime leaves zero or less, so the
        // button enables on the next idle frame.
        limit_wait = machiTime;
        newImage.SetActive(true);
    }
}
