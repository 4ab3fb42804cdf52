using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip[] seList;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySE(int index)
    {
        GetComponent<AudioSource>().PlayOneShot(seList[index]);
    }
}
