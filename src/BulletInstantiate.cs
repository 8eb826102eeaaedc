/*
 * On each left-click, spawns a bullet at this object, aims it at mouseCube and tells its
 * BulletMovement which object fired it.
 */
using UnityEngine;

public class BulletInstantiate : MonoBehaviour {

	public GameObject bullet;
	public GameObject mouseCube;

	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			GameObject shot;
			Vector3 destination = mouseCube.transform.position;

			Vector3 position = this.gameObject.transform.position;
			// Matching z keeps the aim within the shooter's own plane.
			destination.z = position.z;
				
			shot = Instantiate(bullet, position, Quaternion.identity) as GameObject;

			shot.transform.LookAt(destination); 
			
			BulletMovement movescript = shot.GetComponent<BulletMovement>();
			movescript.parent = this.gameObject;
			
		}
	}
}
