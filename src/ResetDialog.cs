using UnityEngine;

public class ResetDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The sound is started after LoadLevel is requested; the scene switch takes effect later, so
    /// the call still runs.
    /// </summary>
    public void ResetGame()
    {
        Application.LoadLevel("Reset");
        SoundManager.Instance.PlaySE(0);
    }

    public void SelfClose() {
        SoundManager.Instance.PlaySE(0);
        this.gameObject.SetActive(false);
    }
}
