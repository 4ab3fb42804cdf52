using UnityEngine;

public class Skill4Dialog : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SelfClose ()
	{
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Requests the rewarded ad from GameMaster, then closes this dialog.
	/// </summary>
	public void KoukokuStart ()
	{
		FindObjectOfType<GameMaster> ().ShowRewardedAd ();
		this.gameObject.SetActive (false);
	}
}
