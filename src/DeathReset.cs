/*
 * Requests a restart fade through FadeTransition.state when either player object falls below floor
 * or the shared health runs out, and spawns one explosion at each.
 */
using UnityEngine;

public class DeathReset : MonoBehaviour {

	public GameObject Bit;
	public GameObject Bot;
	public float floor;
	bool dead;
	public GameObject playerExplosion;

	void Start () {
	}		

	void Update () {

		if (FadeTransition.state <= 1) {
		
			Vector3 pBit = Bit.transform.position;
			
			if (pBit.y < floor || Bot.transform.position.y < floor) {
				FadeTransition.state = 3;
			}
		}

		if(PlayerHealth.BITBOTHEALTH <= 0 && !dead) {
			FadeTransition.state = 3;
			// dead keeps the explosions from spawning again on later frames.
			dead = true;
			Instantiate(playerExplosion, Bit.transform.position, Quaternion.identity);
			Instantiate(playerExplosion, Bot.transform.position, Quaternion.identity);
		}
		
	}
}
