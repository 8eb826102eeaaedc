/*
 * Covers the screen with black, lowering the alpha from 1 by half of Time.deltaTime per OnGUI call
 * until it reaches zero.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
	float fadeLevel = 1.0f;
	public Texture black;

	void Start () {
	}
	
	void OnGUI () {
		GUI.depth = 0;
		GUI.color = new Color (1.0f, 1.0f, 1.0f, fadeLevel);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), black, ScaleMode.StretchToFill, true);

		if (fadeLevel > 0) {
			fadeLevel -= 0.5f * Time.deltaTime;
		}
	}

}
