using UnityEngine;

public class particleRemove : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if(!gameObject.particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
