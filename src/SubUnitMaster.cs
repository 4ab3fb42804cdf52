/*
 * Pools the SubUnit prefab on GameMaster in Awake and gathers every child of subUnitParent as a
 * SubUnitContent row in Start. Every third frame it refreshes each row and hands it the running
 * timer so each row spawns on its own interval. Start must fill the row list before Update uses
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubUnitMaster : MonoBehaviour {

    public GameObject subUnitParent;

    private List<GameObject> subUnitContentList;

    private float timer = 0;
    private int count = 0;

    //初回ロード時にユニットパーツを作成する
    private static GameObject subUnit;

    void Awake()
    {

        subUnit = Resources.Load<GameObject>("SubUnit/SubUnit");
        GameMaster.subUnitPool = Pool.GetObjectPool(subUnit);
    }

    // Use this for initialization
    void Start () {
        GetChild();
	}

	//更新が呼ばれる度に実行していく
	void Update () {

        // timer grows from scene start and is the shared clock that each row compares with
        // createCount * createInterval.
        timer = timer + Time.deltaTime;
        count++;

        if (count%3 == 0)
        {
            for (int i = 0; i < subUnitContentList.Count; i++)
            {
                subUnitContentList[i].GetComponent<SubUnitContent>().Init();
                subUnitContentList[i].GetComponent<SubUnitContent>().CreateCheck(timer);
                // The parent height is recomputed because Init can show or hide rows.
                subUnitParent.GetComponent<ScrollContent>().SetParentHeight();
            }
            // count wraps after 10000, but timer is never reset.
            if (count > 10000)
            {
                count = 0;
            }
        }
    }

    //コルーチン
    private IEnumerator SubInit() {
        for (int i = 0; i < subUnitContentList.Count; i++)
        {
            subUnitContentList[i].GetComponent<SubUnitContent>().Init();
            subUnitContentList[i].GetComponent<SubUnitContent>().CreateCheck(timer);
            if (i%10 == 9) {
           
                yield return null;
            }
        }
        yield return null;
        subUnitParent.GetComponent<ScrollContent>().SetParentHeight();
        yield return SubInit();
    }

    //スクロールされるユニットに適応
    private void GetChild() {
        if (subUnitContentList != null)
        {
            subUnitContentList.Clear();
        }
        subUnitContentList = new List<GameObject>();
        foreach (Transform child in subUnitParent.transform) {
            subUnitContentList.Add(child.gameObject);
            // CallInitOfParent runs once per row here, before Update calls any Init.
            child.gameObject.GetComponent<SubUnitContent>().CallInitOfParent();
        }
    }
}
