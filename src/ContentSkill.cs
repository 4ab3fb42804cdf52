/*
 * UI row for one skill, chosen by index 0 to 3. It shows the saved level, description and price,
 * and enables the level-up button while gold covers the price. On purchase it spends gold, raises
 * the level and saves, and it unlocks the skill's own button when the first level is bought.
 * SkillInit sets the price in cost, and Update checks it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentSkill : MonoBehaviour
{
  public Text levelText;
  public Text discText;
  public Text costText;
  public GameObject levelUpButton;
  public GameObject skillButton;
  public int index;
  public int maxLevel = 0;

  System.Numerics.BigInteger cost = new System.Numerics.BigInteger("0");

  System.Numerics.BigInteger kiso_cost = new System.Numerics.BigInteger("65");


  void Awake ()
  {

  }

  void Start ()
  {
    SkillInit ();
  }


  void Update ()
  {
    CheckSkillButton ();
  }

  /// <summary>
  /// Returns 65 raised to level+1, or 0 at level 0.
  /// </summary>
  System.Numerics.BigInteger CalcCost (int level)
  {
    System.Numerics.BigInteger cost = kiso_cost;
    if (level == 0) { cost = 0; return cost; }

    for (int i = 0; i < level; i++) {
      cost *= kiso_cost;
    }

    return cost;
  }


  public void SkillInit ()
  {
    levelText.text = "Lv." + SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel;
    int level = SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel;
    if (index == 0) {
      discText.text = "一定時間、獲得できるゴールドを" + SavableSingleton<SaveData>.Instance.skillDataList [ 0 ].skillLevel * 10 + "%アップする。";
      // At level 1 this is 65*65 + 30,000 = 34,225.
      cost = CalcCost (level) + 30000;

    } else if (index == 1) {
      discText.text = "一定時間、全キャラの能力を" + SavableSingleton<SaveData>.Instance.skillDataList [ 1 ].skillLevel * 10 + "%アップする。";
      cost = CalcCost (level) + 500000;
    } else if (index == 2) {
      discText.text = "モンスターを召喚する。";
      cost = CalcCost (level) + 7770000;
    } else if (index == 3) {
      discText.text = "休憩をはさみオーブを獲得する。";
      // Slot 3 has a flat price that ignores the level.
      cost = 500;
    }
    costText.text = DamageText.DamageTextChanger(cost);
    // Here a maxLevel of -1 disables the cap, whereas ContentAbility uses 0 for that.
    if (SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel > maxLevel && maxLevel != -1) {
      levelUpButton.SetActive (false);
      levelText.text = "Lv.MAX";
    }
  }


  void CheckSkillButton ()
  {
    if (SavableSingleton<SaveData>.Instance.gold < cost) {
      levelUpButton.GetComponent<Button> ().interactable = false;
    } else {
      levelUpButton.GetComponent<Button> ().interactable = true;
    }
  }

  public void SkillLevelUpButton ()
  {
    SoundManager.Instance.PlaySE (2);
    SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel++;
    // Gold is charged at the old level's price, before SkillInit recomputes cost.
    Header.AddGold (-cost);
    SkillInit ();

    // A level of 1 right after the increment means the skill was just bought for the first time.
    if (SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel == 1) {
      skillButton.GetComponent<SkillButton> ().SkillOpenInit ();
    }
    levelUpButton.GetComponent<Button> ().interactable = false;
    SavableSingleton<SaveData>.Instance.Save ();

    if (SavableSingleton<SaveData>.Instance.skillDataList [ index ].skillLevel > maxLevel && maxLevel != -1) {
      levelUpButton.SetActive (false);
      levelText.text = "Lv.MAX";
    }
  }
}
