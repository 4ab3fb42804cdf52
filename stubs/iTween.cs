// Stand-in for the iTween animation plug-in: Hash and ShakePosition, which shakes the target's x by
// up to "x" for "time" seconds and then puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float amount;
    float time;
    float elapsed;
    Vector3 origin;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        iTween shake = target.GetComponent<iTween>();
        if (shake == null)
        {
            shake = target.AddComponent<iTween>();
            shake.origin = target.transform.localPosition;
        }
        shake.amount = System.Convert.ToSingle(args["x"]);
        shake.time = System.Convert.ToSingle(args["time"]);
        shake.elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 p = origin;
        if (elapsed < time)
        {
            p.x += Random.Range(-amount, amount) * (1 - elapsed / time);
            transform.localPosition = p;
        }
        else
        {
            transform.localPosition = p;
            Destroy(this);
        }
    }
}
