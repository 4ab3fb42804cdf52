/*
 * Resizes a GridLayoutGroup container to fit its active children, never going below the height it
 * had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollContent : MonoBehaviour {

    // Use this for initialization
    private float childHeight;
    private float paddingY;
    private Vector2 pos;
    private void Awake()
    {
        childHeight = GetComponent<GridLayoutGroup>().cellSize.y;
        childHeight = childHeight + GetComponent<GridLayoutGroup>().spacing.y;
        paddingY = GetComponent<GridLayoutGroup>().padding.top;
        pos = GetComponent<RectTransform>().sizeDelta;
    }

    void Start () {
        SetParentHeight();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void SetParentHeight() {
        int activeChildCount = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                activeChildCount++;
            }
        }

        float h;

        // Example: 5 active children, cell height 100 plus spacing 10, and top padding 20 give 5 *
        // 110 + 20 * 2 = 590; the top padding is doubled.
        h = activeChildCount * childHeight + paddingY * 2;
        if (h < pos.y)
        {
            h = pos.y;
        }

        GetComponent<RectTransform>().sizeDelta = new Vector2(pos.x, h);
    }

}
