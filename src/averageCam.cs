/*
 * Keeps one camera framing Bit and Bot: it aims at their midpoint raised by yAdd and pulls back
 * along z as they separate, easing toward that point each frame by Lerp.
 */
using UnityEngine;

public class averageCam : MonoBehaviour {

	public GameObject bit;
	public GameObject bot;
	public GameObject cam;
	private Vector3 bitPos;
	private Vector3 botPos;
	private Vector3 camPos;

	private Vector3 oldPos;
	private Vector3 newPos;

	private float xDiff;
	private float yDiff;

	private float xAvg;
	private float yAvg;

	public float yAdd;
	public float zAdd;

	public float zoom;

	public float limit;

	public float lag;

	
	void Start () {
		camPos = cam.transform.position;
		bitPos = bit.transform.position;
		botPos = bot.transform.position;
	}
	

	void Update () {

		bitPos = bit.transform.position;
		botPos = bot.transform.position;

		xAvg = (bitPos.x + botPos.x) / 2;
		yAvg = (bitPos.y + botPos.y) / 2;

		xDiff = bitPos.x - botPos.x;
		yDiff = bitPos.y - botPos.y;

		// The larger of the x and y gaps sets the pull-back; with zoom 2, a 10-unit gap moves the
		// target 5 back from the starting z.
		if (Mathf.Abs(xDiff) > Mathf.Abs(yDiff)) {
			newPos = new Vector3(xAvg, yAvg + yAdd, camPos.z - Mathf.Abs(xDiff)/zoom + zAdd); 
		} else {
			newPos = new Vector3(xAvg, yAvg + yAdd, camPos.z - Mathf.Abs(yDiff)/zoom + zAdd); 
		}
		
		oldPos = cam.transform.position;
		
		cam.transform.position = Vector3.Lerp (oldPos, newPos, Time.deltaTime * lag);

	}
}
