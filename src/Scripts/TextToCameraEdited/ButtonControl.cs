/*
 * Gives each colliding object a local upward push of bounceForce and plays this object's sound
 * unless the other is tagged wall.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour
{
	public GameObject bouncy;
	public float bounceForce;

	private Vector3 contactPoint;


	void OnCollisionEnter(Collision col){
		col.gameObject.rigidbody.AddRelativeForce(0, bounceForce, 0);

		if (col.gameObject.tag != "wall") {
			this.audio.Play();
		}
	}
}
