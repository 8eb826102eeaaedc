/*
 * Moves a projectile along its local forward axis and expires it once life runs out. Each frame it
 * raycasts forward, and only hits closer than one unit count. A wall stops it, and the parent's
 * tag decides whether it harms the shared player health or an enemy's EnemyHealth.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour {

	public float speed;
	
	private Vector3 movement;
	private RaycastHit hit; 
	
	public GameObject parent;

	public GameObject explosion;
	private string parentTag;

	public float life;

	void Start()
	{
		// parent must be assigned before Start runs, and badGuyControl.shoot sets it right after
		// instantiating.
		parentTag = parent.tag;
		movement = new Vector3 (0, 0, speed); 
	}

	void Update() {

		if(life > 0)
		{
			life -= Time.deltaTime;
		}

		else
		{
			Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
			Destroy(this.gameObject);
		}

		if (Physics.Raycast(gameObject.transform.position, gameObject.transform.TransformDirection(Vector3.forward), out hit))
		{
			if (hit.distance < 1)
			{
				if (hit.collider.tag == "wall")
				{	
					Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
					Destroy(this.gameObject);
			
				}	
				
				if(hit.collider.tag == "Player" && parentTag == "enemy") {
					Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
					Destroy(this.gameObject);
					
					if (PlayerHealth.BITBOTHEALTH > 0) {
						PlayerHealth.BITBOTHEALTH -= 5;
					}
				}
				
				if(hit.collider.tag == "enemy" && parentTag == "Player") {
					Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
					Destroy(this.gameObject);
					EnemyHealth health = hit.collider.gameObject.GetComponent<EnemyHealth>();
					// Assumes the enemy that was hit carries EnemyHealth, which destroys its
					// parent once health reaches zero.
					health.health--;
				}
			}
		}
		gameObject.transform.Translate(movement * Time.deltaTime);
	}
}
