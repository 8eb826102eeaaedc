/*
 * Once health drops to zero or below, spawns an explosion and destroys the assigned parent object.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public int health;

	public GameObject parent;
	public GameObject explosion;

	void Start () {
	
	}
	

	void Update () {

		if (health <= 0) {
			Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
			Destroy(parent);
		}
	}
}
