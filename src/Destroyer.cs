/*
 * Trigger for units entering it: MyUnit objects are deactivated and SubUnit objects destroyed, and
 * Header's heroCount or subCount drops depending on the unit's name.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

  private void OnTriggerEnter2D(Collider2D col)
  {
    if (col.gameObject.tag == "MyUnit")
    {
      col.gameObject.SetActive(false);
      if(col.GetComponent<Character>().status.unitName == "勇者"){
        Header.heroCount--;
      }else{
        Header.subCount--;
      }
    }else if(col.gameObject.tag == "SubUnit")
    {
      if(col.GetComponent<Character>().status.unitName == "勇者"){
        Header.heroCount--;
      }else{
        Header.subCount--;
      }
      Destroy(col.gameObject);
    }
    
  }
}
