using UnityEngine;

public class ReviewContent : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Opens the store listing through the platform's URL handler.
	/// </summary>
	public void OpenReviewPage ()
	{
		var url = "https://play.google.com/store/apps/details?id=com.ralbevia.sekaisen";

		Application.OpenURL (url);
	}
}
