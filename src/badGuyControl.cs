/*
 * Steers an enemy rigidbody toward bit or bot once one comes within trackingDist, measured along x
 * from the enemy's start point. It also fires at either target in range, paced by a gunLag
 * cooldown.
 */
using UnityEngine;

public class badGuyControl : MonoBehaviour {
	public GameObject badGuy;
	public GameObject bit;
	public GameObject bot;
	public float trackingDist; //tracking distance

	private Vector3 enemyOrig;

	private float trackBit;
	private float trackBot;

	private float bitToBadGuy;
	private float botToBadGuy;

	public GameObject bullet;
	public float range;
	public float gunLag;

	private float gunTimer;


	void Start () {
		enemyOrig = badGuy.rigidbody.position;
		trackBit = 0;
		trackBot = 0;
	}
	
	// Update is called once per frame
	void Update () {

		bitToBadGuy = Mathf.Abs(bit.rigidbody.position.x - enemyOrig.x);
		botToBadGuy = Mathf.Abs(bot.rigidbody.position.x - enemyOrig.x);

		// Only one target can be tracked at a time, so whichever enters range first keeps the lock
		// until it leaves.
		if (bitToBadGuy <= trackingDist && trackBot != 1) {
			trackBit = 1;
		}
		if (botToBadGuy <= trackingDist && trackBit != 1) {
			trackBot = 1;
		}

		float dX;
		float dZ;
		float dY;
		
		dX = bit.rigidbody.position.x - badGuy.rigidbody.position.x;
		dZ = bit.rigidbody.position.z - badGuy.rigidbody.position.z;
		// The +1 makes the enemy aim one unit above its target.
		dY = bit.rigidbody.position.y - badGuy.rigidbody.position.y + 1;

		if (trackBot == 1) {
			dX = bot.rigidbody.position.x - badGuy.rigidbody.position.x;
			dZ = bot.rigidbody.position.z - badGuy.rigidbody.position.z;
			dY = bot.rigidbody.position.y - badGuy.rigidbody.position.y + 1;
		}
		
		Vector3 speed = badGuy.rigidbody.velocity;
		
		if (trackBit == 1 || trackBot == 1) {
			
			if (dY > 0) {
				badGuy.rigidbody.AddForce(new Vector3(0, 60, 0));
			} else if (dY < -10) {
				badGuy.rigidbody.AddForce(new Vector3(0,-5 , 0));
			}
			
			if (dX == 0) {
				badGuy.rigidbody.velocity = new Vector3(0, speed.y, speed.z);
			}			
			
			if (dY == 0) {
				badGuy.rigidbody.velocity = new Vector3(speed.x, 0, speed.z);
			}	
			
			if (dZ == 0) {
				badGuy.rigidbody.velocity = new Vector3(speed.x, speed.y, 0 );
			}
			
			
			// When velocity points away from the target, the push is five times harder so the
			// enemy turns around. For example, dX=4 and speed.x=-2 give a product of -8 and a
			// force of 20. Otherwise it keeps accelerating only while speed stays below 20.
			if (speed.x * dX < 0) {
				badGuy.rigidbody.AddForce(new Vector3(5*dX, 0, 0));
			} else if (speed.x < 20) {
				badGuy.rigidbody.AddForce(new Vector3(dX, 0, 0));
			}
			
			if (speed.z * dZ < 0) {
				badGuy.rigidbody.AddForce(new Vector3(0, 0, 5*dZ));
			} else if (speed.z < 20) {
				badGuy.rigidbody.AddForce(new Vector3(0, 0, dZ));
			}
			
		}
		
		
		if (bitToBadGuy > trackingDist) {
			trackBit = 0;
		}
		if (botToBadGuy > trackingDist) {
			trackBot = 0;
		}

		// bit is checked first, so with both in range bit is shot and the reset timer blocks bot.
		if (Vector3.Distance(transform.position, bit.transform.position) < range && gunTimer <= 0) {
			gunTimer = gunLag;
			shoot(bit);
		}
		if (Vector3.Distance (transform.position, bot.transform.position) < range && gunTimer <= 0) {
			gunTimer = gunLag;
			shoot(bot);
		}

		if (gunTimer > 0) {
			gunTimer -= Time.deltaTime;
		}
	}

	void shoot (GameObject target) {
		GameObject shot;
		
		Vector3 destination = target.transform.position;
		Vector3 position = transform.position;
		
		// Matching z keeps the shot in the enemy's plane, and LookAt points its local forward, the
		// axis BulletMovement travels along, at the target.
		destination.z = position.z;
		
		shot = Instantiate(bullet, position, Quaternion.identity) as GameObject;
		
		shot.transform.LookAt(destination); 
		
		BulletMovement movescript = shot.GetComponent<BulletMovement>();
		movescript.parent = this.gameObject;
	}
}
