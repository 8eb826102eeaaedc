/*
 * Slides its object at velx, vely per second, flipping each axis's sign after its own frame count,
 * and parents bodies named Bit or Bot on contact so they ride along.
 */
using UnityEngine;

public class movingPlatform : MonoBehaviour {
	
	private int xcounter;
	private int ycounter;
	
	public int xtimeChange;
	public int ytimeChange;
	
	public float velx;
	public float vely;
	
	// Use this for initialization
	void Start () {
		xcounter = 0;
		ycounter = 0;
	}
	
	void OnCollisionEnter(Collision col)
	{
		try{
		// Contacts without a rigidbody throw here and are ignored.
		if(col.rigidbody.name == "Bit" || col.rigidbody.name == "Bot")
		{	col.transform.parent = gameObject.transform;
		}
		} catch {}
	}
	
	void OnCollisionExit(Collision col)
	{
		try{
		if(col.rigidbody.name == "Bit" || col.rigidbody.name == "Bot")
		{	col.transform.parent = null;
		}
		} catch {}
	}
	
	// Update is called once per frame
	void Update () {
		
		xcounter++;
		ycounter++;
		
		if(xtimeChange != 0 && xcounter > xtimeChange)
		{
			velx = -velx;
			// Frame-based: with xtimeChange 100, frame 101 flips and restarts at 1.
			xcounter %= xtimeChange;
		}
		if(ytimeChange != 0 && ycounter > ytimeChange)
		{
			vely = -vely;
			ycounter %= ytimeChange;
		}
		
		gameObject.transform.position += new Vector3(velx * Time.deltaTime, vely * Time.deltaTime, 0);
	
	}
}
