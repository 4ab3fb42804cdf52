using UnityEngine;
using UnityEngine.UI;

public class LocalizeTextBox : MonoBehaviour
{
  [Multiline]public string englishText;
  public int englishFontSize;
  // Use this for initialization
  void Start ()
  {
    Text tmp = GetComponent<Text>();
    if(Application.systemLanguage != SystemLanguage.Japanese)
    {
      tmp.text = englishText;
      if(englishFontSize != 0)
      {
        tmp.fontSize = englishFontSize;
      }
    }
  }
}
