using UnityEngine;

/// <summary>
/// Animation-event helpers; each removes or hides this object or its parent.
/// </summary>
public class AnimSelfClose : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}


	// Update is called once per frame
	void Update () {
	
	}

	public void SelfParentClose()
	{
		Destroy(transform.parent.gameObject);
	}

	public void SelfDestroy()
	{
		Destroy(this.gameObject);
	}

	public void SelfSetActiveFalse()
	{
		gameObject.SetActive(false);
	}
}
