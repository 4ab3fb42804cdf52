/*
 * Item screen controller. Static fields hold item effect values that any script can read. Awake
 * runs ItemInit on each item entry and shows the treasure button only while treasures are held.
 * CallGacyaItem awards one random item, and CallGetItem redeems the oldest held treasure as an
 * item or as orbs; both paths save through SaveData.
 */
using UnityEngine;

public class ItemMaster : MonoBehaviour {
	/// <summary>
	/// These are static, so every script shares one value per effect without an ItemMaster
	/// reference; the defaults hold until something assigns them.
	/// </summary>
	public static int Item0_MainPowerRate = 100;
	public static int Item1_SubUnitPowerRate = 100;
	public static int Item2_MainHPRate = 100;
	public static int Item3_SubHPRate = 100;	
	public static float Item4_MainMoveSpeed = 0f;
	public static float Item5_SubMoveSpeed = 0f;
	public static int Item6_SubEnemyPowerDown = 100;
	public static int Item7_MainEnemyPowerDown = 100;
	public static int Item8_SubEnemyHPDown = 100;
	public static int Item9_MainEnemyHPDown = 100;
	public static float Item10_SubEnemyHeelingInterval = 5f;
	public static int Item11_FriendAmountPower = 100;
	public static int Item12_SubEnemyHeelingPower = 100;
	public static int Item13_MoveWorldSubPower = 100;
	public static float Item14_SubEnemyReInitTime = 0.03f;
	public static int Item15_MainSuperCreateRate1 = 0;
	public static int Item16_MainSuperCreateRate2 = 0;
	public static int Item17_MainSuperCreateRate3 = 0;
	public static int Item18_Super1_AbilityRate = 500;
	public static int Item19_Super2_AbilityRate = 2000;
	public static int Item20_Super3_AbilityRate = 10000;
	public static int Item21_SubEnemyChangeTreasureRate = 1;
	public static int Item22_SubEnemyTreasureRate = 300;
	public static int Item23_HeroMaxAddAmount = 0;
	public static int Item24_GetGoldRateUp_Boss = 0;
	public static int Item25_GetGoldRateUp_Boss_Hit = 0;
	public static int Item26_GetGoldRateUp_SubEnemy = 0;
	public static int Item27_GetGoldRateUp_Ichigeki = 1;
	public static int Item28_NoneResetGoldLevel = 0;
	public static int Item29_HeroOneTapCreateAmount = 1;


	public GameObject[] itemContentsList;
	public GameObject itemGetButtonObject;

	public Sprite[] treasureImageList;
	public Sprite ticketImage;

	void Awake ()
	{
		if (SavableSingleton<SaveData>.Instance.haveTreasureList.Count <= 0) {
			itemGetButtonObject.SetActive (false);
		} else {
			itemGetButtonObject.SetActive (true);
		}

		//アイテム効果を反映しておく
		for (int i = 0; i < itemContentsList.Length; i++) {
			// Empty slots in the list are skipped, and each entry receives its list index.
			if (itemContentsList [i] != null) {
				itemContentsList [i].GetComponent<ItemContent> ().ItemInit (i);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//ガチャボタンを押した時
	public void CallGacyaItem ()
	{
		// Random.Range with ints excludes the upper bound, so raritySeed runs from 0 to 99.
		int raritySeed = Random.Range (0, 100);

		int callNum = 0;
		// Seeds 41 to 99 (59 in 100) pick items 0 to 9, seeds 11 to 40 (30 in 100) pick 10 to 19,
		// and seeds 0 to 10 (11 in 100) pick 10 to 28.
		if (raritySeed > 40) {
			//アタリ
			callNum = Random.Range (0, 10);
		} else if (raritySeed <= 40 && raritySeed > 10) {
			callNum = Random.Range (10, 20);
		} else {
			//大当たり
			callNum = Random.Range (10, 29);
		}

		// The drawn index needs a non-null entry carrying an ItemContent.
		itemContentsList [ callNum ].GetComponent<ItemContent> ().GetItem ();

		SavableSingleton<SaveData>.Instance.Save ();
	}

	public void CallGetItem ()
	{
		// The front of the list is redeemed first; because the button is hidden when the list is
		// empty, this index stays valid.
		int treasureNumber = SavableSingleton<SaveData>.Instance.haveTreasureList [ 0 ];
		// Values below 100 are item indices; 100 or more encode an orb count plus 99, so 102
		// grants 3 orbs.
		if (treasureNumber < 100) {
			itemContentsList [ treasureNumber ].GetComponent<ItemContent> ().GetItem ();
		} else {
			DialogContent content = new DialogContent ();
			content.image = ticketImage;
			content.discText = "オーブを" + (treasureNumber - 99) + "枚、獲得しました。";
			content.titleText = "パラレルオーブ";
			content.rareRate = 0;
			FindObjectOfType<GameMaster> ().newsDialog.GetComponent<NewsDialog> ().DialogInit (content);
			SavableSingleton<SaveData>.Instance.ticket += (treasureNumber - 99);
			SavableSingleton<SaveData>.Instance.Save ();
		}
		SavableSingleton<SaveData>.Instance.haveTreasureList.RemoveAt (0);


		SavableSingleton<SaveData>.Instance.Save ();

		if (SavableSingleton<SaveData>.Instance.haveTreasureList.Count <= 0) {
			itemGetButtonObject.SetActive (false);
		}
	}
}
