/*
 * UI row for one ability upgrade, chosen by index 0 to 3. It shows the saved level, description
 * and price, and keeps the level-up button clickable only while gold covers that price. On
 * purchase it raises the level, spends the gold and refreshes itself. The price is held in cost:
 * AbilityInit sets it and CheckAbilityButton reads it every frame.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class ContentAbility : MonoBehaviour

{
  public Text levelText;
  public Text discText;
  public Text costText;

  public GameObject levelUpButton;

  public int index;
  public int maxLevel = 0;

  BigInteger cost = new System.Numerics.BigInteger("0");

  BigInteger kiso_cost = new System.Numerics.BigInteger("300");
  void Awake ()
  { 
    AbilityInit ();
  }


  void Start ()
  {
  }


  void Update ()
  {
    CheckAbilityButton ();
  }

  /// <summary>
  /// Returns 300 raised to level+1, or 0 at level 0; level 2 gives 300*300*300 = 27,000,000.
  /// </summary>
  BigInteger CalcCost (int level)
  {
    BigInteger cost = kiso_cost;
    if (level == 0) { cost = 0; return cost; }

    for (int i = 0; i < level; i++) {
      cost *= kiso_cost;
    }

    return cost;
  }


  public void AbilityInit ()
  {
    levelText.text = "Lv." + SavableSingleton<SaveData>.Instance.abilityLevelList [ index ];
    int level = SavableSingleton<SaveData>.Instance.abilityLevelList [ index ];
    if (index == 0) {
      discText.text = "勇者の最大召喚数を 2 体増やす。";
      cost = CalcCost (level) + 500;
    } else if (index == 1) {
      discText.text = "仲間の生成速度を早くする。";
      cost = CalcCost (level) + 120000;
    } else if (index == 2) {
      discText.text = "仲間のHPに応じて、勇者のHPを上げる +" + SavableSingleton<SaveData>.Instance.abilityLevelList [ index ] + "%";
      // The exponent is shifted here, so level 0 already costs CalcCost(1) + 1,000,000 = 90,000 +
      // 1,000,000.
      cost = CalcCost (level + 1) + 1000000;
    } else if (index == 3) {
      discText.text = "仲間の強さに応じて、勇者の攻撃力を上げる +" + SavableSingleton<SaveData>.Instance.abilityLevelList [ index ] + "%";
      cost = CalcCost (level + 2) + 10000000;
    }
    costText.text = DamageText.DamageTextChanger(cost);
    // A maxLevel of 0 means no cap; otherwise MAX is shown only once the level has passed
    // maxLevel.
    if (SavableSingleton<SaveData>.Instance.abilityLevelList [ index ] > maxLevel && maxLevel != 0) {
      levelUpButton.SetActive (false);
      levelText.text = "Lv.MAX";
    }
  }


  void CheckAbilityButton ()
  {
    if (SavableSingleton<SaveData>.Instance.gold < cost) {
      levelUpButton.GetComponent<Button> ().interactable = false;
    } else {
      levelUpButton.GetComponent<Button> ().interactable = true;
    }
  }


  public void AbilityLevelUpButton ()
  {
    SoundManager.Instance.PlaySE (2);
    SavableSingleton<SaveData>.Instance.abilityLevelList [ index ]++;
    // Gold is charged at the price computed for the old level, before AbilityInit prices the next
    // one.
    Header.AddGold (-cost);
    AbilityInit ();

    // The next Update's check enables the button again if gold still suffices.
    levelUpButton.GetComponent<Button> ().interactable = false;


    if (SavableSingleton<SaveData>.Instance.abilityLevelList [ index ] > maxLevel && maxLevel != 0) {
      levelUpButton.SetActive (false);
      levelText.text = "Lv.MAX";
    }
  }
}
