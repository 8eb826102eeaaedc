/*
 * Lazer driven by an activateButton's hit flag: it is on by default at its start position and
 * moved 500 units down when off, with z forced to 0.
 */
using UnityEngine;

public class activateLazer : MonoBehaviour {

	public GameObject button;
	public float buttonDelay;

	private activateButton activate;

	private bool hit;
	private bool stillHit;
	private bool isOn;

	public bool toggle;

	private float delay;

	private float initXPosition;
	private float initYPosition;

	void Start () {
		activate = button.GetComponent<activateButton>();

		hit = false;
		stillHit = false;
		isOn = true;

		initYPosition = transform.position.y;
		initXPosition = transform.position.x;

		delay = 0;
	}
	

	void Update () {
		if (delay <= 0) {	
			hit = activate.hit;
			// In toggle mode each new press flips the state once, then input is ignored for
			// buttonDelay seconds; otherwise the lazer is off only while the button is held.
			if (toggle) {
				if (hit && !stillHit) {
					if (isOn) {
						isOn = false;
					} else {
						isOn = true;
					}
					delay = buttonDelay;
					stillHit = true;
				} else if (!hit) {
					stillHit = false;
				}
			} else {
				if (hit) {
					isOn = false;
				} else {
					isOn = true;
				}
			}
			
			if (isOn) {
				transform.position = new Vector3(initXPosition, initYPosition, 0);
			} else {
				transform.position = new Vector3(initXPosition, initYPosition - 500, 0);
			}
		}
		if (delay > 0) {
			delay -= Time.deltaTime;
		}
	}
}
