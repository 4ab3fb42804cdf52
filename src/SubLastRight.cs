using UnityEngine;

public class SubLastRight : MonoBehaviour {

    public GameObject goToMainPoint;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        // Only player units are sent back to the main content.
        if (col.gameObject.tag == "MyUnit" || col.gameObject.tag == "SubUnit")
        {
            ContentUnit.ChangeMainContent(col.gameObject, goToMainPoint.transform);
        }
    }
}
