/*
 * Draws the heads-up display: two corner control panels, a centred health bar with one pip per
 * five health, a crosshair at the mouse that spreads on each click, and level art along the
 * bottom. Update recomputes every size from the current screen each frame and reads the shared
 * health value, and OnGUI only draws from those fields, so the layout follows window resizing.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	public Texture2D HealthBar;
	public Texture2D HealthPointG;
	public Texture2D HealthPointY;
	public Texture2D HealthPointR;

	public Texture2D bitControl;
	public Texture2D botControl;
	public Texture2D crossHairSquare; 
	public Texture2D hCrossHairLine; 
	public Texture2D vCrossHairLine;
	public Texture2D Level;
	public Texture2D LevelNum;

	private float sW;
	private float sH;

	private float M;

	private float barW;
	private float barH;
	private float pointW;
	private float pointH;
	private float crossHairSize;
	private float crossHairLineW;
	private float crossHairLineH;

	private int Health;
	private float mouseX;
	private float mouseY;
	private float recoil;

	void Start () {
		
	}
	
	void Update () {
		sW = Screen.width;
		sH = Screen.height;
		
		// One scale factor fits a 1920x1080 layout inside the screen without stretching; at
		// 1280x720 both ratios are 2/3, so the 1065-wide bar becomes 710.
		M = Mathf.Min(sW/1920f, sH/1080f);
		
		barW = 1065f * M;
		barH = 175.5f  * M;
		pointW = 93.6f * M;
		pointH = 93.6f  * M;
		crossHairSize = 85 * M;
		crossHairLineW = 35 * M;
		crossHairLineH = 11f * M;

		// Integer division: 100 health gives 20 pips, 14 gives 2.
		Health = (PlayerHealth.BITBOTHEALTH/5);

		mouseX = Input.mousePosition.x;
		// Input.mousePosition counts y from the bottom and GUI from the top, so y is flipped.
		mouseY = sH - Input.mousePosition.y;

		if (Input.GetMouseButtonDown(0)) {
			// A click pushes the crosshair lines outward by 10 scaled pixels, then they close back
			// in by 0.5 per frame.
			recoil = 10f * M;
		} else if (recoil > 0) {
			recoil -= 0.5f;
		}
	}

	void OnGUI () {

		GUI.DrawTexture(new Rect (0,0,480f*M, 360f*M), bitControl,ScaleMode.StretchToFill, true);
		GUI.DrawTexture(new Rect (Screen.width - 480f*M,0,480f*M, 360f*M), botControl,ScaleMode.StretchToFill, true);

		GUI.DrawTexture(new Rect (sW / 2 - barW/2, 0, barW, barH), HealthBar, ScaleMode.StretchToFill, true);

		for(int i = 0; i < Health; i++) {
			// The pip texture depends on the count: 5 or fewer use HealthPointR, 6 to 10
			// HealthPointY, more HealthPointG; pips sit 41 scaled pixels apart, starting 135
			// inside the bar.
			if (Health <= 5) {
				GUI.DrawTexture(new Rect (sW / 2 - barW/2 + 135 * M + i * 41 * M, 38 * M, pointW, pointH), HealthPointR, ScaleMode.StretchToFill, true, 0);
			}
			else if (Health <= 10) {
					GUI.DrawTexture(new Rect (sW / 2 - barW/2 + 135 * M + i * 41 * M, 38 * M, pointW- 5 * M, pointH), HealthPointY, ScaleMode.StretchToFill, true, 0);
			} else {
				GUI.DrawTexture(new Rect (sW / 2 - barW/2 + 135 * M + i * 41 * M, 38 * M, pointW , pointH), HealthPointG, ScaleMode.StretchToFill, true, 0);
			}
		}

		GUI.DrawTexture(new Rect (mouseX - crossHairSize / 2, mouseY - crossHairSize / 2, crossHairSize, crossHairSize), crossHairSquare, ScaleMode.ScaleToFit, true); 
		GUI.DrawTexture(new Rect (mouseX + 2*M + recoil, mouseY - crossHairLineH / 2 - 2 * M, crossHairLineW, crossHairLineH), hCrossHairLine, ScaleMode.ScaleToFit, true); 
		GUI.DrawTexture(new Rect (mouseX - 3*M - crossHairLineW - recoil, mouseY - crossHairLineH / 2 - 2 * M, crossHairLineW, crossHairLineH), hCrossHairLine, ScaleMode.ScaleToFit, true); 
		GUI.DrawTexture(new Rect (mouseX - crossHairLineH / 2, mouseY + recoil, crossHairLineH - 2 * M, crossHairLineW), vCrossHairLine, ScaleMode.ScaleToFit, true); 
		GUI.DrawTexture(new Rect (mouseX - crossHairLineH / 2, mouseY - crossHairLineW - 3 * M - recoil, crossHairLineH, crossHairLineW), vCrossHairLine, ScaleMode.ScaleToFit, true); 

       	GUI.DrawTexture(new Rect (sW / 2 - 300 * M, sH - 250 * M, 480f * M, 360f * M), Level);

		GUI.DrawTexture(new Rect (sW / 2, sH - 180 * M, 200f * M, 200f * M), LevelNum);
		
	}
}
