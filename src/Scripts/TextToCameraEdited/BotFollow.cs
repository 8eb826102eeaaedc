/*
 * Drives the character: a right-click stores mouseSquare's position as the destination, and each
 * frame the body faces left or right toward the mouse, the gun joint turns toward it, and the
 * rigidbody moves at speed along the x or z axis picked by X0Y1Z2 until within 0.1 of the
 * destination. A value of 1 in X0Y1Z2 stops it instead. The wheel joints spin while it moves, and
 * the movement sound is only audible then.
 */
using UnityEngine;

public class BotFollow : MonoBehaviour
{
	public GameObject Bot;
	public GameObject gunJoint;
	public GameObject mouseSquare;
	public GameObject leftJoint;
	public GameObject rightJoint;

	public float speed;
	public int X0Y1Z2;

	private Vector3 pMouse;
	private Vector3 destination;
	private Vector3 pBot;
	private float diff;
	private Vector3 angleDiff;

	private bool gotThere;

	void Start()
	{
		gotThere = true;
	}

	void Update()
	{

		pMouse = mouseSquare.transform.position;

		if (Input.GetKeyDown (KeyCode.Mouse1))
		{
			destination = pMouse;
			gotThere = false;
		}

		// Kept so the horizontal drive below doesn't cancel falling or jumping.
		float prevY = Bot.rigidbody.velocity.y;

		//move towards destination
		pBot = this.transform.position;

		angleDiff = pMouse - gunJoint.transform.position;

		if (angleDiff.x >= 0) {
				this.transform.localEulerAngles = new Vector3 (0.0f, 90f, 0.0f);
			}

		else {
				this.transform.localEulerAngles = new Vector3 (0.0f, 270f, 0.0f);
			}

		Quaternion rotGun = Quaternion.LookRotation (angleDiff, Vector3.forward);
		rotGun.x = 0f;
		rotGun.y = 0f;


		// Slerp clamps its factor to 1, so the gun takes rotGun at once.
		gunJoint.transform.rotation = Quaternion.Slerp (gunJoint.transform.rotation, rotGun, 100f); 

		if (!gotThere) {
			this.audio.volume = 0.3f;
			
			if (X0Y1Z2 == 0) {
				diff = destination.x - pBot.x;
			} else if (X0Y1Z2 == 1){
				diff = destination.y - pBot.y;
			} else {
				diff = destination.z - pBot.z;
			}
		
			
			// diff becomes a unit direction; a gap under 0.1 either way counts as arrived, and
			// this frame still moves by the small leftover diff.
			if (diff >= 0.1) {
					diff = 1f;
				}
			
			else if (diff <= -0.1) {
					diff = -1f;
				}
			
			else {
				gotThere = true;
			}
			
			if (X0Y1Z2 == 0) {
				Bot.rigidbody.velocity = new Vector3(speed * diff, prevY, 0f);
			} else if (X0Y1Z2 == 1){
				Bot.rigidbody.velocity = new Vector3(0f, 0f, 0f);
			} else {
				Bot.rigidbody.velocity = new Vector3(0f, prevY, speed * diff); 
			}
		
			//rotate wheels
			if (angleDiff.x * diff >= 0) {
				//rotate towards the right
				leftJoint.transform.Rotate(1000 * Time.deltaTime, 0, 0);
				rightJoint.transform.Rotate(1000 * Time.deltaTime, 0, 0);
			} else {
				leftJoint.transform.Rotate(-1000 * Time.deltaTime, 0, 0);
				rightJoint.transform.Rotate(-1000 * Time.deltaTime, 0, 0);
			}
		}

		else {
			this.audio.volume = 0f;
			Bot.rigidbody.velocity = new Vector3(0f, prevY, 0f);
		}
	}
}
