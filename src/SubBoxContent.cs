using UnityEngine;

/// <summary>
/// Moves the effect object vertically by the same amount this object has moved since Start; x stays
/// fixed.
/// </summary>
public class SubBoxContent : MonoBehaviour {

    public GameObject subEffectObject;
    private Vector2 pos;
    private Vector2 subPos;
	// Use this for initialization
	void Start () {
        pos = transform.position;
        subPos = subEffectObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        Vector2 nowPos = transform.position;
        float offsetY = nowPos.y - pos.y;
        subEffectObject.transform.position = new Vector2(subPos.x, subPos.y + offsetY);
	}
}
