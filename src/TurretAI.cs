/*
 * Tracks whichever of Bit and Bot is nearer once either is within range, turning TurretGun toward
 * it and firing bullets on a repeating timer while someone stays in range. Core and TurretGun are
 * pinned each frame to TurretBase plus turretToBase. shoot reads target, which Update sets before
 * the first InvokeRepeating, and gives each bullet this turret as its parent.
 */
using UnityEngine;

public class TurretAI : MonoBehaviour {
	
	public GameObject Bit, Bot, TurretBase, TurretGun, Gun, Core;
	
	public Vector3 turretToBase;
	
	private float diffBit, diffBot;
	
	public GameObject bullet;
	
	public float speed;
	private Vector3 diff;
	
	public float range;
	
	
	private GameObject target;
	
	public float rateOfFire;
	private bool isShooting;
	
	void Start () {
		
	}
	
	void Update () {
		Core.transform.position = turretToBase + TurretBase.transform.position;
		
		TurretGun.transform.position = turretToBase + TurretBase.transform.position;
		
		diffBit = Vector3.Distance(Bit.transform.position, TurretGun.transform.position);
		diffBot = Vector3.Distance(Bot.transform.position, TurretGun.transform.position);
		
		if (diffBit < range || diffBot < range) {
			
			// On a tie Bot is chosen.
			if (diffBit < diffBot) {
				target = Bit;
				diff = Bit.transform.position - TurretGun.transform.position;
			} else {
				target = Bot;
				diff = Bot.transform.position - TurretGun.transform.position;
			}
			
			Quaternion rot = Quaternion.LookRotation(diff, Vector3.forward);
			
			// Zeroing x and y keeps only the z and w components, a turn about the z axis.
			rot.x = 0f;
			rot.y= 0f;
			
			TurretGun.transform.rotation = Quaternion.Slerp(TurretGun.transform.rotation, rot, Time.deltaTime*speed); 
			
			if (diff.x > 0) {
				Gun.transform.localEulerAngles = new Vector3(90, 90, Gun.transform.rotation.z);
			} else {
				Gun.transform.localEulerAngles = new Vector3(90, 270, Gun.transform.rotation.z);
			}
			
			// isShooting stops a new repeat from starting every frame; leaving range cancels it,
			// so re-entering fires at once.
			if (!isShooting) {
				InvokeRepeating("shoot", 0, rateOfFire);
				isShooting = true;
			}
		} else {
			CancelInvoke();
			isShooting = false;
		}
		
	}
	
	
	void shoot () {
		GameObject shot;
		
		Vector3 destination = target.transform.position;
		
		Vector3 position = this.gameObject.transform.Find("TurretGun").transform.position;
		
		// As with the player's shot, z is matched so the bullet aims within the turret's plane.
		destination.z = position.z;
		
		shot = Instantiate(bullet, position, Quaternion.identity) as GameObject;
		
		shot.transform.LookAt(destination); 
		
		BulletMovement movescript = shot.GetComponent<BulletMovement>();
		movescript.parent = this.gameObject;
	}
}
