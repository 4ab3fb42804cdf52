using System.Numerics;
using UnityEngine;

/// <summary>
/// Master of the main scene: shares its canvases, pools and flags through statics, sets up the sub
/// stage and the main chest, and brings a new boss whenever the last one is gone.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static Transform effectCanvas;
    public static Transform subEffectCanvas;
    public static Transform subCreatePoint;

    public static Pool myTextPool;
    public static Pool enemyTextPool;
    public static Pool goldTextPool;
    public static Pool createPool;
    public static Pool subUnitPool;

    public static bool[] skillTimeBoolList;
    public static BigInteger bottomSubEnemyStatus;
    public static bool isMainPlaying;
    public static bool isSubStageCleared;
    public static ContentUnit static_contentUnit;

    private static GameObject displayObject;

    public Transform effectCanvasObject;
    public Transform subEffectCanvasObject;
    public Transform subCreatePointObject;
    public GameObject myTextPrefab;
    public GameObject enemyTextPrefab;
    public GameObject goldTextPrefab;
    public GameObject createEffectPrefab;
    public ContentUnit contentUnit;
    public SubStage subStage;
    public TreasureObject mainTreasure;
    public GameObject bossPrefab;
    public Transform bossPoint;
    public GameObject display;

    public GameObject goldGetEffect;
    public GameObject newsDialog;
    public GameObject[] skillEffectList;

    private GameObject boss;

    void Awake()
    {
        Application.targetFrameRate = 60;
        effectCanvas = effectCanvasObject;
        subEffectCanvas = subEffectCanvasObject;
        subCreatePoint = subCreatePointObject;
        myTextPool = Pool.GetObjectPool(myTextPrefab);
        enemyTextPool = Pool.GetObjectPool(enemyTextPrefab);
        goldTextPool = Pool.GetObjectPool(goldTextPrefab);
        createPool = Pool.GetObjectPool(createEffectPrefab);
        skillTimeBoolList = new bool[4];
        bottomSubEnemyStatus = SavableSingleton<SaveData>.Instance.nowEnemyStatus;
        isMainPlaying = false;
        isSubStageCleared = false;
        static_contentUnit = contentUnit;
        displayObject = display;
    }

    void Start()
    {
        subStage.StageInit(SavableSingleton<SaveData>.Instance.nowSubStage);
        mainTreasure.TreasureInit();
        CreateBoss();
    }

    void Update()
    {
        // The boss's death animation ends in SelfDestroy; then the next boss comes.
        if (boss == null)
        {
            CreateBoss();
        }
        // A new clear is possible once the stage's enemies are beaten.
        if (isSubStageCleared && System.Array.TrueForAll(subStage.subEnemyList, e => e.GetComponent<SubEnemy>().isDead))
        {
            isSubStageCleared = false;
        }
    }

    // A damaged boss comes back with the hp kept in the save.
    private void CreateBoss()
    {
        boss = Instantiate(bossPrefab);
        boss.transform.SetParent(bossPoint);
        boss.transform.position = bossPoint.position;
        Enemy enemy = boss.GetComponent<Enemy>();
        enemy.status.MainEnemyStatusInit(SavableSingleton<SaveData>.Instance.nowMainStage);
        if (SavableSingleton<SaveData>.Instance.bossHpDamaged == 1)
        {
            enemy.status.hp = SavableSingleton<SaveData>.Instance.bossNowHp;
        }
    }

    public static void ShakeDisplay()
    {
        iTween.ShakePosition(displayObject, iTween.Hash("x", 0.1f, "time", 0.5f));
    }

    // Skill 3: an ad break, then as many orbs as its level.
    public void ShowRewardedAd()
    {
        FindObjectOfType<AdmobManager>().ShowInter();
        SavableSingleton<SaveData>.Instance.ticket += SavableSingleton<SaveData>.Instance.skillDataList[3].skillLevel;
        SavableSingleton<SaveData>.Instance.Save();
    }

    // Called when the sub stage is cleared: the next sub stage.
    public void TestButtonPress()
    {
        SavableSingleton<SaveData>.Instance.nowSubStage++;
        subStage.StageInit(SavableSingleton<SaveData>.Instance.nowSubStage);
    }
}
