/*
 * Publishes nextLevel in NEXTLEVEL, then sets FadeTransition.state to 2 once both Bit and Bot are
 * within distance, skipping the check while a fade-out (state above 1) runs.
 */
using UnityEngine;

public class ToNextLevel : MonoBehaviour {

	public GameObject Bit;
	public GameObject Bot;
	public string nextLevel;
	public float distance;

	public static string NEXTLEVEL;

	void Start () {
		FadeTransition.state = 0;
		NEXTLEVEL = nextLevel;
	}
	
	void Update () {
		
		if (FadeTransition.state <= 1) {
			
			float d1 = Vector3.Distance(Bit.transform.position, this.transform.position);
			float d2 = Vector3.Distance(Bot.transform.position, this.transform.position);
			
			if(d1 < distance && d2 < distance) {
				FadeTransition.state = 2;
			}
		}
	}
}
