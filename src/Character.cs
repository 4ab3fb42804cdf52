/*
 * Moves a player-side unit (hero or helper) across the field, trades damage with enemies it
 * touches, and plays its hit and death states. A collision lowers hp on both sides and sets a
 * knockback flag that reverses Update's movement until the hit animation's end callback clears it.
 * When hp runs out the Death trigger fires, and the death callbacks either hand a hero back
 * through ContentUnit or destroy a helper and lower Header.subCount. The InstanceStatus methods
 * fill the unit's Status from a template before it acts.
 */
using System.Numerics;
using UnityEngine;

public class Character : MonoBehaviour
{

    private const float BACK_SPEED = 0.025f;

    // 順(0→1→2→0→1→2→…)
    int imageCount = 0;

    // 子供画像
    public SpriteRenderer childImage;

    // イメージ画像の配列
    public Sprite[] imageList = new Sprite[3];

    // キャラの基本データ
    public Status status;

    // ノックバック
    private bool isHited;

    public bool heroBool;

    // Use this for initialization
    private void Awake()
    {
        childImage = transform.FindChild("ChildSprite").GetComponent<SpriteRenderer>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // While knocked back the unit drifts back at a third of its forward speed; both directions
        // scale by 1.3 and deltaTime, so speed is per second.
        if (isHited)
        {
            transform.position = new Vector3
                (transform.position.x - (status.now_moveSpeed / 3 * Time.deltaTime * 1.3f), transform.position.y, transform.position.z);

        }
        else
        {
            transform.position = new Vector3
                (transform.position.x + (status.now_moveSpeed * Time.deltaTime * 1.3f), transform.position.y, transform.position.z);

        }
    }

    public void ChangeSpriteImage()
    {
        childImage.sprite = imageList[imageCount];

        // The index wraps after 2, so imageList needs at least three sprites.
        if (imageCount < 2)
        {
            imageCount++;
        }
        else
        {
            imageCount = 0;
        }
    }

    // Anim
    public void HitAnimEnd()
    {
        isHited = false;
        GetComponent<Animator>().SetBool("Hit", false);
    }

    public void DeathAnimEnd()
    {
        // A dead hero is deactivated and passed to ContentUnit rather than destroyed; a helper is
        // destroyed and removed from Header.subCount.
        if (heroBool)
        {
            isHited = false;
            ContentUnit.ChangeMainContent(this.gameObject, transform);
            this.gameObject.SetActive(false);

        }
        else
        {
            isHited = false;
            Header.subCount -= 1;
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Same as the non-hero path of DeathAnimEnd.
    /// </summary>
    public void DeathAnimEndSub()
    {
        isHited = false;
        Header.subCount -= 1;
        Destroy(this.gameObject);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Heroes only fight the boss and helpers only fight minor enemies; a dead unit no longer fights.
        if (status.hp > 0 && ((tag == "MyUnit" && col.gameObject.tag == "MainEnemy") ||
            (tag == "SubUnit" && col.gameObject.tag == "Enemy")))
        {

            // Both sides strike at once: the enemy takes this unit's atk and this unit takes the
            // enemy's atk, so a unit can die on the same contact that kills the enemy.
            isHited = true;

            col.gameObject.GetComponent<Enemy>().Damage(status.atk);
            this.Damage(col.gameObject.GetComponent<Enemy>().status.atk);

            if (tag == "MyUnit")
            {
                ShowDamageText(col.gameObject.GetComponent<Enemy>().status.atk,
                GameMaster.effectCanvas);
            }
            else if (tag == "SubUnit")
            {
                ShowDamageText(col.gameObject.GetComponent<Enemy>().status.atk,
                GameMaster.subEffectCanvas);
            }

            // Only heroes lower Header.heroCount here; helpers lower Header.subCount later, when
            // their death animation ends.
            if (status.hp <= 0)
            {
                GetComponent<Animator>().SetTrigger("Death");

                if (heroBool)
                {
                    Header.heroCount -= 1;
                }

            }
            else
            {
                GetComponent<Animator>().SetBool("Hit", true);
            }
        }
    }

    // Create DamageText
    private void ShowDamageText(BigInteger damage, Transform parentObject)
    {

        //Pool
        var obj = GameMaster.myTextPool.GetInstance();

        // The pool can run dry; then no text is shown and nothing else changes.
        if (obj != null)
        {
            //親のCanvasを設定
            obj.transform.SetParent(parentObject);
            //サイズを１に戻す
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            // The text starts 0.2 units left of and above the unit.
            Vector3 vec = this.transform.position;
            vec.x -= 0.2f;
            vec.y += 0.2f;
            obj.transform.position = vec;

            obj.GetComponent<GoldTextObject>().
                SetGoldText(DamageText.DamageTextChanger(damage));

        }

    }

    public void Damage(BigInteger damage)
    {
        status.hp -= damage;
    }

    public void InstanceStatusInit(Status s)
    {
        status.hp = s.hp;
        status.atk = s.atk;
        status.level = s.level;
        status.now_moveSpeed = s.now_moveSpeed;
        status.cost = s.cost;

        // Skill 1 adds 10% atk and hp per level; its speed bonus uses the level capped at 100, so
        // at most triple speed.
        if (GameMaster.skillTimeBoolList[1])
        {
            // Integer arithmetic truncates: with skill level 5, atk 7 becomes 7 * 150 / 100 = 10.
            status.atk = s.atk * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;
            status.hp = s.hp * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;

            int wkSkillLevel = SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel;
            if (wkSkillLevel >= 100) wkSkillLevel = 100;


            // Speed is a float: at skill level 5 the factor is (10 + 100) / 100 = 1.1.
            status.now_moveSpeed = s.now_moveSpeed * (wkSkillLevel * 2 + 100) / 100;
        }

    // maxHp comes from the template's maxHp, not from the boosted hp.
    status.maxHp = s.maxHp;
    }

    /// <summary>
    /// Scaled spawn: rate is a percent and speed is 9/8; skill 1 adds 10% per level on top.
    /// </summary>
    public void InstanceStatusSpecialInit(Status s, int rate)
    {
        // Example: hp 200 at rate 150 gives 200 * 150 / 100 = 300.
        status.hp = s.hp * rate / 100;
        status.atk = s.atk * rate / 100;
        status.level = s.level;
        status.now_moveSpeed = s.now_moveSpeed + (s.now_moveSpeed / 8);
        status.cost = s.cost;

        if (GameMaster.skillTimeBoolList[1])
        {
            status.atk = status.atk * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;
            status.hp = status.hp * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;

            // Unlike InstanceStatusInit, the level used for the speed bonus is not capped at 100.
            status.now_moveSpeed = status.now_moveSpeed * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 2 + 100) / 100;
        }

        // maxHp follows the scaled hp, so the unit starts at full health.
        status.maxHp = status.hp;
    }

    /// <summary>
    /// Same as InstanceStatusSpecialInit but with speed halved instead of raised by an eighth.
    /// </summary>
    public void InstanceStatusGODInit(Status s, int rate)
    {
        status.hp = s.hp * rate / 100;
        status.atk = s.atk * rate / 100;
        status.level = s.level;
        status.now_moveSpeed = s.now_moveSpeed - (s.now_moveSpeed/2);
        status.cost = s.cost;

        if (GameMaster.skillTimeBoolList[1])
        {
            status.atk = status.atk * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;
            status.hp = status.hp * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 10 + 100) / 100;

            status.now_moveSpeed = status.now_moveSpeed * (SavableSingleton<SaveData>.Instance.skillDataList[1].skillLevel * 2 + 100) / 100;
        }

        status.maxHp = status.hp;
    }

    /// <summary>
    /// Returns the first sprite of the cycle regardless of imageCount.
    /// </summary>
    public Sprite GetSpriteImage()
    {
        return imageList[0];
    }
}
