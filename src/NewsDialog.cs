using UnityEngine;
using UnityEngine.UI;

public class NewsDialog : MonoBehaviour
{
    public Image image;
    public Text titleText;
    public Text discText;
    public Text rareText;

    public void DialogInit(DialogContent content)
    {
        gameObject.SetActive(true);
        image.sprite = content.image;
        titleText.text = content.titleText;
        discText.text = content.discText;
        rareText.text = new string('★', content.rareRate);
    }
}
