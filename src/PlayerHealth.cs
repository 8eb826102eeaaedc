/*
 * Holds the shared static health value, set to 100 on Start.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public static int BITBOTHEALTH;
	public GUIStyle betterFont;

	void Start () 
	{
		BITBOTHEALTH = 100;

	}

	void OnGUI() 
	{
	}
}
