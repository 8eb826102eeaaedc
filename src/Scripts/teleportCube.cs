/*
 * Moves an object named exactly Bit or Bot to the destination's position when it collides with
 * this cube, and plays this cube's audio. The destination must have its own teleportCube. This
 * cube turns off that object's teleport flag on the destination, so arriving there does not send
 * it straight back. Each cube turns the flag back on when the object stops touching it.
 */
using UnityEngine;

public class teleportCube : MonoBehaviour {
	
	public GameObject destination;
	teleportCube status;
	
	bool bitTeleport;
	bool botTeleport;
	
	// Use this for initialization
	void Start () {
		bitTeleport = true;
		botTeleport = true;
	}
	
	void OnCollisionEnter(Collision col)
	{
		teleportCube controller = destination.GetComponent<teleportCube>();

		if(col.gameObject.name == "Bit" && bitTeleport == true)
		{
			audio.Play();
			controller.bitTeleport = false;
			col.gameObject.transform.position = destination.transform.position;
		}

		else if(col.gameObject.name == "Bot" && botTeleport == true)
		{
			audio.Play();
			controller.botTeleport = false;
			col.gameObject.transform.position = destination.transform.position;
		}
	
	}
	
	void OnCollisionExit(Collision col)
	{
		if(col.gameObject.name == "Bit")
		{
			bitTeleport = true;
		}

		else if(col.gameObject.name == "Bot")
		{
			botTeleport = true;
		}
	}
	
}
