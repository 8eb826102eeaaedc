/*
 * Each frame casts a ray from the main camera through the mouse and moves mouseCube to where it
 * hits a collider tagged mousePlane.
 */
using UnityEngine;

public class MouseController : MonoBehaviour {

	RaycastHit[] hits;
	public GameObject mouseCube;

	void Start () {
		Physics.IgnoreLayerCollision (0, 8, true);
	}
	
	void Update () {
		Ray ray= Camera.main.ScreenPointToRay (Input.mousePosition);
		hits = Physics.RaycastAll(ray);
		
		for (int i = 0; i < hits.Length; i++)
		{
			RaycastHit hit = hits[i];
			if (hit.collider.tag == "mousePlane")
			{
				mouseCube.transform.position = hit.point;
			}
		}
	}
}
