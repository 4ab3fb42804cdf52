/*
 * On any non-Japanese system, switches the sibling Text to its English string and applies
 * englishFontSize unless that is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeTextBox : MonoBehaviour
{
  [Multiline]public string englishText;
  public int englishFontSize;
  // Use this for initialization
  void Start ()
  {
    Text text = GetComponent<Text>();
    if(Application.systemLanguage != SystemLanguage.Japanese)
    {
      text.text = englishText;
      if(englishFontSize != 0)
      {
        text.fontSize = englishFontSize;
      }
    }
  }
}
