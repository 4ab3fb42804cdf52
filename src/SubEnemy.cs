/*
 * A respawning sub enemy. While alive it heals at a fixed interval. When killed it shrinks to
 * nothing, waits out the respawn time, then grows back and is reset to full health. Update picks
 * one of those three states each frame from cTimeBool and isDead. Its Damage override pays the
 * kill reward but keeps no hit count and writes no stage progress.
 */
using System.Numerics;
using UnityEngine;

public class SubEnemy : Enemy
{

    private Vector3 unitScale;
    private float unitScale_y;

    private float cSpeed = 0.08f;

    private float cTimer;
    private bool cTimeBool;

    [HideInInspector]
    public float heelCount;

    private void Awake()
    {
        // The original scale is kept so regrowth knows where to stop; x is always drawn negated,
        // which mirrors the sprite.
        hpBar = transform.FindChild("HpBarBG/SubBar").gameObject;
        unitScale = transform.localScale;
        unitScale_y = transform.localScale.y;
    }

    // Use this for initialization
    void Start()
    {
        ChangeHpBar();
    }

    // Update is called once per frame
    void Update()
    {

        if (cTimeBool)
        {
            // Growth and shrinking are per frame, not per second: 0.16 up and 0.08 down.
            if (unitScale_y <= unitScale.y)
            {
                unitScale_y += cSpeed * 2;

                transform.localScale = new Vector3(
            -unitScale_y,
            unitScale_y,
            unitScale_y);
            }
            else
            {
                SubEnemyInit();
            }
        }
        else if (isDead)
        {
            cTimer += Time.deltaTime;

            // The wait is the saved interval plus that interval times Item14; for example,
            // interval 10 with Item14 at 1 gives 20 seconds.
            if (cTimer >= SavableSingleton<SaveData>.Instance.subEnemyCreateInterval
                + (SavableSingleton<SaveData>.Instance.subEnemyCreateInterval * ItemMaster.Item14_SubEnemyReInitTime))
            {
                cTimer = 0;
                cTimeBool = true;
            }
            if (unitScale_y > 0)
            {
                unitScale_y -= cSpeed;
                transform.localScale = new Vector3(
            -unitScale_y,
            unitScale_y,
            unitScale_y);
            }
            else
            {
                unitScale_y = 0;
                transform.localScale = new Vector3(
            0,
            0,
            0);
            }

            return;

        }
        else
        {
            heelCount += Time.deltaTime;

            if (heelCount > ItemMaster.Item10_SubEnemyHeelingInterval)
            {
                Heel(ItemMaster.Item12_SubEnemyHeelingPower);

                heelCount = 0;
            }
        }

    }

    public void Heel(int power)
    {
        if (!isDead)
        {
            // power must not be zero. Example: maxHp 1000 and power 100 heal 1000 / 100 * 10 + 1 =
            // 101, capped at maxHp.
            BigInteger heal = (status.maxHp / power) * 10 + 1;

            status.hp += heal;

            if (status.maxHp < status.hp)
            {
                status.hp = status.maxHp;
            }

            ChangeHpBar();
        }

    }

    public override void Damage(BigInteger damage)
    {

        status.hp -= damage;

        ShowDamageText(damage, GameMaster.subEffectCanvas);

        if (status.hp <= 0)
        {
            // The reward is double cost; skill 0 adds 10% of it per skill level.
            BigInteger hitGold = status.cost * 2;

            if (GameMaster.skillTimeBoolList[0])
            {
                hitGold = hitGold * (SavableSingleton<SaveData>.Instance.skillDataList[0].skillLevel * 10 + 100) / 100;
            }

            ShowHitGold(hitGold * (ItemMaster.Item26_GetGoldRateUp_SubEnemy + 100) / 100,
                GameMaster.subEffectCanvas);

            status.hp = 0;

            isDead = true;

            // With the collider off, no unit can hit it until SubEnemyInit turns it back on.
            GetComponent<BoxCollider2D>().enabled = false;


        }
        ChangeHpBar();
    }

    public void SubEnemyInit()
    {
        // Called once regrowth passes the original size, which may overshoot by one step; this
        // snaps the scale back exactly.
        unitScale_y = unitScale.y;

        cTimeBool = false;

        isDead = false;

        GetComponent<BoxCollider2D>().enabled = true;

        status.hp = status.maxHp;

        ChangeHpBar();

        transform.localScale = new Vector3(
            -unitScale_y,
            unitScale_y,
            unitScale_y);
    }

    public void SetEnemyEnable(bool b)
    {
        gameObject.SetActive(b);
    }

}
