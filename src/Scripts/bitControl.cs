/*
 * Moves the bit each frame: left/right keys set its rigidbody's x velocity and facing, and jump
 * keys add an upward force when a downward ray finds ground close below. The same ray test picks
 * the falling animation. Walk, idle and fall crossfades are skipped while the jump animation
 * plays. jumpTimer both limits how often jumps are tried and delays when landing stops that
 * animation.
 */
using UnityEngine;

public class bitControl : MonoBehaviour
{	public GameObject bit;
	public float height;
	public GameObject jumpSound;
	public GameObject walkSound;
	public float walkSpeed;
	public float deceleration;
	public float jumpForce;
	public float jumpDelay;
	
	/// <summary>
	/// Counts down from jumpDelay after each jump attempt; while it is above zero, jump presses are
	/// ignored and the jump animation is not stopped.
	/// </summary>
	private float jumpTimer;
	private RaycastHit hit;
	private Vector3 pos;
	
	void Start()
	{	animation["Walk"].speed = 2;
		animation["Jump"].speed = 2.2f;
		animation["Idle"].speed = 1;
	}
	
	void Update()
	{	// Walk:
		Vector3 vel = bit.rigidbody.velocity;
		// Left:
		if((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)))
		{	walkSound.audio.volume = 0.3f;
			if(!bit.animation.IsPlaying("Jump"))
			{	bit.animation.CrossFade("Walk");
			}
			transform.localEulerAngles = new Vector3(0,270,0);
			bit.rigidbody.velocity = new Vector3(-walkSpeed, vel.y, vel.z);
		}
		// Right:
		else if((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)))
		{	walkSound.audio.volume = 0.3f;
			if(!bit.animation.IsPlaying("Jump"))
			{	bit.animation.CrossFade("Walk");
			}
			transform.localEulerAngles = new Vector3(0,90,0);
			bit.rigidbody.velocity = new Vector3(walkSpeed, vel.y, vel.z);
		}
		// Deceleration:
		else
		{	walkSound.audio.volume = 0;
			if(!bit.animation.IsPlaying("Jump"))
			{	bit.animation.CrossFade("Idle");
			}
			// Scales horizontal speed once per frame with no input; for example, deceleration 0.9
			// turns an x velocity of 5 into 4.5, then 4.05.
			bit.rigidbody.velocity = new Vector3(vel.x * deceleration, vel.y, vel.z);
		}
		
		// Jump:
		if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space))
		{	if(jumpTimer <= 0)
			{	pos = bit.transform.position - new Vector3(0,height * 0.5f + .1f,0);
				if(Physics.Raycast(pos, Vector3.down, out hit) && hit.distance < 0.5f) // Is on ground:
				{	jumpSound.audio.Play();
					bit.animation.Play("Jump");
					bit.rigidbody.AddRelativeForce(0, jumpForce, 0);
				}
				// Set even when the ground test fails, so a press in the air blocks another try
				// for jumpDelay.
				jumpTimer = jumpDelay;
			}
		}
		if(jumpTimer > 0){ jumpTimer -= Time.deltaTime; }
		// Falling:
		pos = bit.transform.position - new Vector3(0,height * 0.5f + .1f,0);
		if(Physics.Raycast(pos, Vector3.down, out hit))
		{	if(hit.distance >= 0.5f) // Not on ground:
			{	walkSound.audio.volume = 0;
				if(!bit.animation.IsPlaying("Jump"))
				{	bit.animation.CrossFade("Fall");
				}
			}
			else if(jumpTimer <= 0)
			{	bit.animation.Stop("Jump");
			}
		}
	}
}
