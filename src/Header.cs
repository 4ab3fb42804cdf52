using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    public GameObject mainEnemyHpBar;
    public Text goldText;

    // Heroes and helpers out now.
    public static int heroCount;
    public static int subCount;

    void Awake()
    {
        // The counters are static and outlive the scene, so each load starts them at zero.
        heroCount = 0;
        subCount = 0;
    }

    void Update()
    {
        goldText.text = DamageText.DamageTextChanger(SavableSingleton<SaveData>.Instance.gold);
    }

    /// <summary>
    /// A negative amount spends gold. No lower bound is applied.
    /// </summary>
    public static void AddGold(BigInteger gold)
    {
        SavableSingleton<SaveData>.Instance.gold += gold;
    }
}
