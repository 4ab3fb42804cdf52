/*
 * Projectile that moves right at a fixed speed and, on touching an object tagged MainEnemy, deals
 * damage fixed in Init and then destroys itself.
 */
using System.Numerics;
using UnityEngine;

public class Bullet : MonoBehaviour {
	BigInteger damages = new BigInteger("0");
	// Use this for initialization
	void Start () {
		Init ();
	}

	public void Init ()
	{
		int skillParam = SavableSingleton<SaveData>.Instance.skillDataList [ 2 ].skillLevel;
		if (skillParam > 100) {
			skillParam = 100;
		}

		// Damage is attack times (skill level + 130) / 10. Skill level 20 gives atk*150/10, which
		// is 15 times attack, and the cap above limits it to 23 times.
		damages = ((SavableSingleton<SaveData>.Instance.nowRealHeroAtk) * (skillParam + 130)) / 10;
	}

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x + (8.8f * Time.deltaTime), transform.position.y, transform.position.z);
	}

	private void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag == "MainEnemy") {
			col.GetComponent<Enemy> ().Damage (damages);
			Destroy (this.gameObject);
		}
	}
}
