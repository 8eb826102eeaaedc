/*
 * Hides the cursor at start and quits the application while Escape is held.
 */
using UnityEngine;

public class escape : MonoBehaviour {

	 void Start(){
	 	Screen.showCursor = false;
	 	}
	
	void Update () {
		if(Input.GetKey("escape"))
		{
			Application.Quit();
		}

	}
}
