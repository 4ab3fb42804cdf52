/*
 * Runs the boss enemy. Each hit lowers hp, shows damage text and pays a small gold amount. The
 * killing blow records the win in SaveData, pays the kill reward, advances the main and sub stages
 * and saves. The hp bar is the shared boss bar from Header, redrawn after every hit by
 * ChangeHpBar, which compares leading digits because hp is a BigInteger. Landing on the floor
 * makes the body kinematic and starts main play. SubEnemy derives from this class and overrides
 * Damage.
 */
using System.Numerics;
using UnityEngine;

public class Enemy : MonoBehaviour {

    [HideInInspector]
    public GameObject hpBar;

    public Status status;
    [HideInInspector]
    public bool isDead;

    [SerializeField]
    private int hitCount;

    private bool isFirstHalf;

    private BigInteger hitGold;

    private static int count;
        
    private void Awake()
    {
        hpBar = FindObjectOfType<Header>().mainEnemyHpBar;
    }

    // Use this for initialization
    void Start () {

        ChangeHpBar();

        // Per-hit gold is fixed once at Start from cost, and integer division keeps it at 252 for
        // small costs. Example: cost 1,000,000,000 with both items 0 gives 1,000,000,000 * 100 /
        // 10,000,000 = 10,000, then * 100 / 100 = 10,000, plus 252 = 10,252.
        hitGold = status.cost * (ItemMaster.Item24_GetGoldRateUp_Boss + 100) / 10000000 *
                 (ItemMaster.Item25_GetGoldRateUp_Boss_Hit + 100) / 100 + 252;

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // Recieve Damage
    public virtual void Damage(BigInteger damage)
    {
        hitCount++;
        GetComponent<Animator>().SetTrigger("Hit");
        
        status.hp -= damage;

        SavableSingleton<SaveData>.Instance.bossHpDamaged = 1;

        ShowDamageText(damage, GameMaster.effectCanvas);

        //Death
        if (status.hp <= 0)
        {
            try
            {
                // Boss records are indexed by nowMainStage - 1, so stage 1 is entry 0.
                SavableSingleton<SaveData>.Instance.mainBossDataList[SavableSingleton<SaveData>.Instance.nowMainStage - 1].winCount++;
                if (hitCount == 1)
                {
                    SavableSingleton<SaveData>.Instance.mainBossDataList[SavableSingleton<SaveData>.Instance.nowMainStage - 1].isIchigeki = true;
                }
            }
            catch (System.NullReferenceException)
            {
                // An empty entry is replaced by a fresh record holding this first win.
                MainBossData data = new MainBossData();
                data.winCount = 1;
                if (hitCount == 1)
                {
                    data.isIchigeki = true;
                }
                SavableSingleton<SaveData>.Instance.mainBossDataList[SavableSingleton<SaveData>.Instance.nowMainStage - 1] = data;
                
            }
            catch (System.IndexOutOfRangeException)
            {
                // A stage beyond the array grows it by 100 entries before the record is stored; a
                // stage more than 100 past the end would still be out of range.
                System.Array.Resize(ref SavableSingleton<SaveData>.Instance.mainBossDataList, SavableSingleton<SaveData>.Instance.mainBossDataList.Length + 100);
                MainBossData data = new MainBossData();
                data.winCount = 1;
                if (hitCount == 1)
                {
                    data.isIchigeki = true;
                }
                SavableSingleton<SaveData>.Instance.mainBossDataList[SavableSingleton<SaveData>.Instance.nowMainStage - 1] = data;
            }

            if (hitCount == 1)
            {
                // Skill 0 raises cost by 10% per skill level before the reward is computed; a
                // one-hit kill pays the boosted cost three times over, further multiplied by
                // Item27.
                if (GameMaster.skillTimeBoolList[0])
                {
                    status.cost = status.cost * (SavableSingleton<SaveData>.Instance.skillDataList[0].skillLevel * 10 + 100) / 100;
                }

                ShowHitGold(
                status.cost * (ItemMaster.Item24_GetGoldRateUp_Boss + 100) / 100 * 3 * ItemMaster.Item27_GetGoldRateUp_Ichigeki,
                GameMaster.effectCanvas);
            }
            else
            {
                if (GameMaster.skillTimeBoolList[0])
                {
                    status.cost = status.cost * (SavableSingleton<SaveData>.Instance.skillDataList[0].skillLevel * 10 + 100) / 100;
                }
                ShowHitGold(status.cost * (ItemMaster.Item24_GetGoldRateUp_Boss + 100) / 100,
                GameMaster.effectCanvas);

            }

            GameObject goldEffect = FindObjectOfType<GameMaster>().goldGetEffect;
            goldEffect.SetActive(true);

            SavableSingleton<SaveData>.Instance.bossHpDamaged = 0;
            status.hp = 0;
            GetComponent<Animator>().SetTrigger("Death");
            // The collider is turned off so the dying boss takes no further hits.
            GetComponent<BoxCollider2D>().enabled = false;
                                             
            iTween.ShakePosition(gameObject, iTween.Hash(
            "x", 0.2f,
            "time", 1f
            ));

            // One boss kill moves the main stage on by one and the sub stage by ten, and the
            // sub-enemy base stat is stored as the next enemy status before saving.
            SavableSingleton<SaveData>.Instance.nowMainStage += 1;
            SavableSingleton<SaveData>.Instance.nowSubStage += 10;

            SavableSingleton<SaveData>.Instance.nowEnemyStatus = GameMaster.bottomSubEnemyStatus;

            SavableSingleton<SaveData>.Instance.Save();

            isDead = true;
        }
        else
        {
            SavableSingleton<SaveData>.Instance.bossHpDamaged = 1;

            // Remaining hp is saved after each hit that does not kill.
            SavableSingleton<SaveData>.Instance.bossNowHp = status.hp;

            BigInteger nowHitGold = hitGold;

            if (GameMaster.skillTimeBoolList[0])
            {
                // Skill 0 boosts per-hit gold by the same 10% per level without changing hitGold
                // itself.
                nowHitGold = hitGold * (SavableSingleton<SaveData>.Instance.skillDataList[0].skillLevel * 10 + 100) / 100;
            }

            ShowHitGold(nowHitGold,
                GameMaster.effectCanvas);

            SavableSingleton<SaveData>.Instance.bossNowHp = status.hp;

        }
        ChangeHpBar();
    }

    // Create DamageText
    public void ShowDamageText(BigInteger damage, Transform parentObject)
    {
                //Pool
        var obj = GameMaster.enemyTextPool.GetInstance();

        // Nothing is shown if the pool is empty.
        if (obj != null)
        {
            //親のCanvasを設定
            obj.transform.SetParent(parentObject);

            //サイズを１に戻す
            obj.GetComponent<RectTransform> ().localScale = new Vector3(1, 1, 1);

            obj.transform.position = this.transform.position;
            
            obj.GetComponent<GoldTextObject> ().SetGoldText(
                    DamageText.DamageTextChanger(damage));

        }

    }

    public void ShowHitGold(BigInteger getGold, Transform parentObject)
    {

        //Pool
        var obj = GameMaster.goldTextPool.GetInstance();

        if (obj != null)
        {
            //親のCanvasを設定
            obj.transform.SetParent(parentObject);

            //サイズを１に戻す
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            obj.transform.position = this.transform.position;

            obj.GetComponent<GoldTextObject>().
                    SetGoldText("+" + DamageText.DamageTextChanger(getGold));

        }

        // The gold is added whether or not a text object was available.
        Header.AddGold(getGold);

    }

    public void ChangeHpBar()
    {
        if (status.hp > 0)
        {
            // hp may be too large for a float, so the ratio is taken from at most the first eight
            // digits of maxHp and the matching digits of hp. Example: maxHp 123456789 and hp 98765
            // give maxKeta 8, sub 4, "12345678" and "9876", a ratio near 0.0008.
            string strMaxHp = status.maxHp + "";

            string strNowHp = status.hp + "";


            int maxKeta = strMaxHp.Length;

            int wkNowKeta = strNowHp.Length;

            int sub = maxKeta - wkNowKeta;

            if (maxKeta >= 8)
            {
                maxKeta = 8;
            }
            // If hp has seven or more fewer digits than maxHp, the bar is drawn empty.
            if (sub >= 7)
            {
                hpBar.transform.localScale = new Vector3(0, 1, 1);
            }
            else
            {

                strMaxHp = strMaxHp.Substring(0, maxKeta);

                // When hp has more digits than maxHp, sub is held at 0 so the same number of
                // leading digits is compared.
                if (sub < 0)
                {
                    sub = 0;
                }

                strNowHp = strNowHp.Substring(0, maxKeta - sub);

                float maxHpInt = System.Convert.ToInt32(strMaxHp);
                float nowHpInt = System.Convert.ToInt32(strNowHp);

                hpBar.transform.localScale = new Vector3(nowHpInt / maxHpInt, 1, 1);

            }
        }
        else
        {
            hpBar.transform.localScale = new Vector3(0, 1, 1);
        }
    }

    public void SelfDestroy()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Landing freezes physics, shakes the screen and starts main play.
        if (col.gameObject.tag == "Floor")
        {
            GetComponent<Rigidbody2D>().isKinematic = true;

            GameMaster.ShakeDisplay();

            GameMaster.isMainPlaying = true;

        }
    }
}
