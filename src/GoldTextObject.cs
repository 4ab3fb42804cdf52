using UnityEngine;
using UnityEngine.UI;

public class GoldTextObject : MonoBehaviour
{
    /// <summary>
    /// Needs a Text component on this same object.
    /// </summary>
    public void SetGoldText(string text)
    {
        GetComponent<Text>().text = text;
    }
}
