/*
 * Runs the title screen: background and logo drawn to scale, a prompt image that pulses in and
 * out, and on any key, or when an enabled timer runs out, a fade to black that loads
 * nextLevelName. fadeLevel is the prompt's alpha while waiting and the black overlay's alpha once
 * changeLevel is set.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	public string nextLevelName;

	public Texture2D bg;
	public Texture2D logo;
	public Texture2D pressKeyToStart;
	public Texture2D black;

	private float sW;
	private float sH;

	private float M;

	public float scaleModifier;

	private float logoW;
	private float logoH;

	private float pressKeyToStartW;
	private float pressKeyToStartH;

	private float fadeLevel;

	private bool fadeIn;

	private bool changeLevel;

	
	// Use this for initialization
	void Start () {
		sW = Screen.width;
		sH = Screen.height;
		
		M = Mathf.Min(sW/1920f, sH/1080f);
		
		logoW = 1280f * M * scaleModifier;
		logoH = 960f * M * scaleModifier;
		
		pressKeyToStartW = 500 * M;
		pressKeyToStartH = 200 * M;
		
		fadeLevel = 1;
		fadeIn = false;
		changeLevel = false;
	}

	public bool timerNext;
	public float timer;
	
	// Update is called once per frame
	void Update () {
		// Resetting fadeLevel to 0 starts the black fade from clear; clearing timerNext keeps the
		// timer from triggering again.
		if (Input.anyKeyDown || (timerNext && timer <= 0)) {
			changeLevel = true;
			fadeLevel = 0;
			timerNext = false;
		}

		if (timer > 0) {
			timer -=  Time.deltaTime;
		}

	}
	
	void OnGUI () {

		GUI.DrawTexture(new Rect(0, 0, sW, sH), bg, ScaleMode.StretchToFill, true);
		GUI.DrawTexture(new Rect(sW/2 - logoW/2, 0, logoW, logoH), logo, ScaleMode.StretchToFill, true);
		
		if (!changeLevel) {
			GUI.color = new Color(1.0f, 1.0f, 1.0f, fadeLevel);
		}
		GUI.DrawTexture(new Rect(sW/2 - pressKeyToStartW/2, sH*0.80f, pressKeyToStartW, pressKeyToStartH), pressKeyToStart, ScaleMode.StretchToFill, true);
		
		// The pulse steps 0.01 per OnGUI call, reversing direction at 0 and 1.
		if (!changeLevel) {
			if(fadeIn) {
				if (fadeLevel < 1) {
					fadeLevel += 0.01f;
				} else {
					fadeIn = false;
				}
				
			} else {
				if (fadeLevel > 0) {
					fadeLevel -= 0.01f;
				} else {
					fadeIn = true;
				}
			}
		}
		
		// The overlay's alpha rises 0.01 per OnGUI call, and the level loads once it reaches 1.
		if (changeLevel) {
			GUI.color = new Color (1.0f, 1.0f, 1.0f, fadeLevel);
			GUI.DrawTexture (new Rect (0, 0, sW, sH), black, ScaleMode.StretchToFill, true);
			fadeLevel += 0.01f;
			
			if (fadeLevel >= 1) {
				Application.LoadLevel (nextLevelName);
			}
		}
	}
}
