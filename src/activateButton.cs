/*
 * Pressure plate: while Bit or Bot is within 3 units, hit is true and button sinks 0.05 per frame
 * down to about height; otherwise it rises back. Other scripts read hit.
 */
using UnityEngine;

public class activateButton : MonoBehaviour {

	public bool hit;
	public float height;
	private float descendSpeed;
	public GameObject button;

	private float offset;

	public GameObject bit;
	public GameObject bot;

	void Start () {
		hit = false;
		descendSpeed = 0.05f;
		offset = 0;
	}

	private bool isHit(GameObject obj) {
		if (Vector3.Distance(obj.transform.position, this.transform.position) < 3) {
			return true;
		}
		return false;
	}
	
	void Update () {

		if (isHit(bit) || isHit(bot)) {
			hit = true;
		} else {
			hit = false;
		}

		// offset tracks how far it has sunk; the inclusive test can let it go one step past
		// height.
		if (hit && offset <= height) {
			offset += descendSpeed;
			button.transform.position = button.transform.position + new Vector3(0,-descendSpeed, 0);
		} else if (!hit && offset > 0) {
			offset -= descendSpeed;
			button.transform.position = button.transform.position + new Vector3(0,descendSpeed, 0);
		}
	}
}
