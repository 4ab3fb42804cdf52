using UnityEngine;

/// <summary>
/// Character draw of the orb shop: a hero with the GOD rate.
/// </summary>
public class Gacya : MonoBehaviour
{
    public void StartGacyaAnim()
    {
        GetComponent<Animator>().SetTrigger("Gacya");
        GameObject unit = GameMaster.static_contentUnit.CreaterUnit();
        if (unit != null)
        {
            unit.GetComponent<Character>().InstanceStatusGODInit(GameMaster.static_contentUnit.status, ItemMaster.Item20_Super3_AbilityRate);
        }
    }
}
