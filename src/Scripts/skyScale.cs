/*
 * Scales the sky each frame by the screen's aspect ratio divided by a fixed constant, never below
 * 0.77 of its starting scale; a 16:9 screen gives about 1.03.
 */
using UnityEngine;

public class skyScale : MonoBehaviour {

	public GameObject sky;
	float scaleMod;
	Vector3 origSize;
	void Start () {
		origSize = sky.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		scaleMod = ((float)Screen.width/(float)Screen.height) / 1.7317073f;
		if (scaleMod < 0.77)
			scaleMod = 0.77f;
		sky.transform.localScale = origSize * scaleMod;
	}
}
