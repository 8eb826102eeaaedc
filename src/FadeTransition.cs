using UnityEngine;

public class FadeTransition : MonoBehaviour {
	public GUITexture overlay;
	public static int state;
	/*	state refers to the state of the current transition
		0 - fade in
		1 - no transition
		2 - fade out (next level)
		3 - fade out (restart)
	*/

	void Start()
	{
		overlay.transform.position = new Vector3(0,0,0);
		overlay.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Color temp = overlay.color;
		temp.a = 0.8f;
		overlay.color = temp;
	}

	// Update is called once per frame
	void Update () {
		if (state == 0) {
			Color temp = overlay.color;
			temp.a -= Time.deltaTime/2;

			if (temp.a < 0)
			{
				temp.a = 0;
				state = 1;
			}
			overlay.color = temp;
		} else if (state > 1) {
			Color temp = overlay.color;
			temp.a += Time.deltaTime/2;
			
			if (temp.a > 0.8f){
				if (state == 2) {
					Application.LoadLevel(ToNextLevel.NEXTLEVEL);
				} else{
					Application.LoadLevel(Application.loadedLevelName);
				}
				state = 0;
			}

			overlay.color = temp;
		}
	}

	void OnGUI() {

	}
}
