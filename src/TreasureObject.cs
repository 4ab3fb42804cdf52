/*
 * Manages one chest whose saved selectTreasureImageList slot, objectIndex, holds its state: 1 to 3
 * for a rolled rarity, 0 before a roll, -1 once taken. TreasureInit and SubTreasureInit read that
 * slot to show, roll or hide the chest, saving any new rarity. The rarity picks the sprite from
 * ItemMaster.treasureImageList and, through SelectTreasureNumber, a treasureNumber. A matching
 * unit touching the chest adds treasureNumber to the saved haveTreasureList, marks the slot -1 and
 * hides the chest.
 */
using UnityEngine;

public class TreasureObject : MonoBehaviour {

    public int objectIndex;

    //TreasureObjectはそれぞれの宝箱に対して一つの値を持つ（8や3に対して、１つのオブジェクト）
    [HideInInspector]
    public int treasureNumber;

    //宝箱の確立が分かる
    int rareRate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //宝箱が初めて出現する時だけ呼び出される関数
    public void TreasureInit()
    {
        int nowMainStage = SavableSingleton<SaveData>.Instance.nowMainStage;

        int selectTreasureImageNum = SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex];
        // A positive slot value is a rarity restored from the save.
        if (selectTreasureImageNum > 0)
        {
            //TreasureObjectがSavableSingleton<SaveData>.Instance.selectTreasureImageListにBronzeSilverGoldを取得していたら、それを割り当てる
            rareRate = selectTreasureImageNum;
            gameObject.SetActive(true);
            // The rarity is restored from the save, but treasureNumber is rolled again on every
            // call.
            SelectTreasureNumber();
            // rareRate 1 to 3 indexes treasureImageList at 0 to 2.
            transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
        }
        else if (selectTreasureImageNum == -1)
        {
            // A chest already taken stays hidden.
            gameObject.SetActive(false);
        }
        else if (nowMainStage == 1)
        {
            //もし、宝箱を取得していなかったら、一章導入部は宝箱出現
            gameObject.SetActive(true);
            // On main stage 1 an unrolled chest always appears, and its rarity is saved so a
            // reload restores it.
            SetSubTreasureRareRate();
            SelectTreasureNumber();
            SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex] = rareRate;
            SavableSingleton<SaveData>.Instance.Save();
            transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
        } else {
            //宝箱が出る確立は50%
            int rand = Random.Range(0, 10);

            // Random.Range with ints excludes the upper bound, so 5 of the 10 values 0 to 9 pass.
            if (rand < 5)
            {
                gameObject.SetActive(true);
                SetSubTreasureRareRate();
                SelectTreasureNumber();

                SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex] = rareRate;
                SavableSingleton<SaveData>.Instance.Save();
                transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void SubTreasureInit(int nowSubStage) {
        int selectTreasureImageNum = SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex];
        if (selectTreasureImageNum > 0)
        {
            //TreasureObjectがSavableSingleton<SaveData>.Instance.selectTreasureImageListにBronzeSilverGoldを取得していたら、それを割り当てる
            rareRate = selectTreasureImageNum;
            gameObject.SetActive(true);
            SelectTreasureNumber();
            transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
        } else if (selectTreasureImageNum == 0) {
            // On every fifth main stage an unrolled sub chest always appears; on other stages it
            // needs the roll of 0 to 99 below to be under 10.
            if (SavableSingleton<SaveData>.Instance.nowMainStage % 5 == 0)
            {
                gameObject.SetActive(true);
                SetSubTreasureRareRate();
                SelectTreasureNumber();
                SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex] = rareRate;
                SavableSingleton<SaveData>.Instance.Save();
                transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
            }
            else
            {
                //宝箱が出る確立は10%
                int rand = Random.Range(0, 100);

                if (rand < 10)
                {
                    gameObject.SetActive(true);
                    SetSubTreasureRareRate();
                    SelectTreasureNumber();
                    SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex] = rareRate;
                    SavableSingleton<SaveData>.Instance.Save();
                    transform.FindChild("TreasureImage").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
                }
                else {

                    gameObject.SetActive(false);
                }
            }
        } else {
            // Any other negative value, including the taken marker -1, keeps the chest hidden.
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        //メインの宝箱を取得したら
        if (tag == "Treasure" && col.tag == "MyUnit" || tag == "SubTreasure" && col.tag == "SubUnit")
        {
            // && binds tighter than ||, so a Treasure-tagged chest answers only MyUnit and a
            // SubTreasure-tagged one only SubUnit.
            GameObject treasureAnim = Instantiate(Resources.Load<GameObject>("Treasure/TreasureGet"));
            treasureAnim.transform.FindChild("TreasureGetAnim").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ItemMaster>().treasureImageList[rareRate - 1];
            SavableSingleton<SaveData>.Instance.selectTreasureImageList[objectIndex] = -1;//宝箱としてデフォルトで設定されているものを取ったので、その部分を-1にする
            SavableSingleton<SaveData>.Instance.haveTreasureList.Add(treasureNumber);
            SavableSingleton<SaveData>.Instance.Save();
            FindObjectOfType<ItemMaster>().itemGetButtonObject.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    //宝箱のレアリティによって、TreasureNumberを設定する
    private void SelectTreasureNumber()
    {
        // Rarity 3 draws 20 to 29. Rarity 2 has an even chance of 10 to 19 or 102. Any other
        // rarity has 33 in 100 for 0 to 9, otherwise 100.
        if (rareRate == 3)
        {
            treasureNumber = Random.Range(20, 30);
        }
        else if (rareRate == 2)
        {
            int rand = Random.Range(0, 100);
            if (rand < 50)
            {
                treasureNumber = Random.Range(10, 20);
            }
            else
            {
                treasureNumber = 102;
            }
        }
        else
        {
            int rand = Random.Range(0, 100);

            if (rand < 33)
            {
                treasureNumber = Random.Range(0, 10);
            }
            else {
                treasureNumber = 100;
            }
        }
    }

    //レアリティ設定
    private void SetSubTreasureRareRate() {
        // The range shrinks as nowSubStage grows. Example: nowSubStage 100 gives 0 to 899, where 0
        // to 30 (31 values) is rarity 3, 31 to 149 is rarity 2 and the rest is rarity 1.
        int calcRand = 1000 - SavableSingleton<SaveData>.Instance.nowSubStage;
        // At the floor of 50, rand 0 to 49 gives rarity 3 in 31 of 50 cases, rarity 2 otherwise,
        // and never rarity 1.
        if (calcRand < 50) {
            calcRand = 50;
        }
        int rand = Random.Range(0, calcRand);
        if (rand <= 30)
        {
            rareRate = 3;
        } else if (rand > 30 && rand < 150) {
            rareRate = 2;
        } else {
            rareRate = 1;
        }
    }
}
