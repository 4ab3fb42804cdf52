/*
 * A popup that shows a sprite, a title and a description set by OtherDialogInit and hides itself
 * through SelfClose; callers activate it before filling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherDialog : MonoBehaviour {

    public Text titleText;
    public Text discText;
    public Image image;
    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OtherDialogInit(Sprite s, string titleString, string discString)
    {
        image.sprite = s;
        titleText.text = titleString;
        discText.text = discString;
    }

    public void SelfClose()
    {
        gameObject.SetActive(false);
    }
}
