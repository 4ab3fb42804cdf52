/*
 * When a collider tagged MyUnit or SubUnit enters, this runs the sub-stage clear. It resets
 * Header.heroCount, zeroes treasure slots 1 to 3 in the save, sets GameMaster.isSubStageCleared
 * and calls TestButtonPress.
 */
using UnityEngine;

public class SubClearFlag : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "MyUnit" || col.tag == "SubUnit") {
            // The static flag stops later entries from repeating the clear.
            if (!GameMaster.isSubStageCleared) {
                Debug.Log("サブクリア");
                Header.heroCount = 0;
                SavableSingleton<SaveData>.Instance.selectTreasureImageList[1] = 0;
                SavableSingleton<SaveData>.Instance.selectTreasureImageList[2] = 0;
                SavableSingleton<SaveData>.Instance.selectTreasureImageList[3] = 0;
                GameMaster.isSubStageCleared = true;
                FindObjectOfType<GameMaster>().TestButtonPress();
            }
        }
    }
}
