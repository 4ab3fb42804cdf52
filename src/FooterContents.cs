using UnityEngine;

public class FooterContents : MonoBehaviour
{
    // One flag per footer button: its NEW image shows while it is set.
    public static bool[] footerButtonNewBool = new bool[5];

    public GameObject[] newImageList;

    void Update()
    {
        for (int i = 0; i < newImageList.Length; i++)
        {
            newImageList[i].SetActive(footerButtonNewBool[i]);
        }
    }
}
