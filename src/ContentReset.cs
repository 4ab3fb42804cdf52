/*
 * Reset-menu button whose price grows with the number of past resets; it stays clickable only
 * while gold covers that price, and pressing it opens the confirmation dialog.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class ContentReset : MonoBehaviour

{
  public GameObject confirmDialog;
  public GameObject button;
  public Text costText;
  BigInteger consume;
  void Start ()
  {
    // The price is (resetAmount squared + 1) times 100,000,000 and is computed once in Start; two
    // past resets cost 500,000,000.
    consume = (SavableSingleton<SaveData>.Instance.resetAmount * SavableSingleton<SaveData>.Instance.resetAmount) * new BigInteger("100000000") + new BigInteger("100000000");
    costText.text = DamageText.DamageTextChanger (consume);
  }


  void Update ()
  {
    CheckOpenButton ();
  }

  public void PressResetButton ()
  {
    SoundManager.Instance.PlaySE (0);
    confirmDialog.SetActive (true);
  }

  public void CheckOpenButton ()
  {
    if (SavableSingleton<SaveData>.Instance.gold < consume) {
      button.GetComponent<Button> ().interactable = false;
    } else {
      button.GetComponent<Button> ().interactable = true;
    }
  }

  /// <summary>
  /// Returns value raised to level+1, or 0 when level is 0.
  /// </summary>
  BigInteger CalcCost (int level, int value)
  {
    BigInteger cost = value;
    if (level == 0) {
      cost = 0;
      return cost;
    }

    for (int i = 0; i < level; i++) {
      cost *= value;
    }

    return cost;
  }
}
