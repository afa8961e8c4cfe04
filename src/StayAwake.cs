/*
 * Keeps a single copy across scene loads, destroys later copies, and stops the screen from
 * sleeping.
 */
using UnityEngine;

public class StayAwake : MonoBehaviour {
	static bool created = false;


	void Awake ()
	{
		if(!created){
			
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}
		else{
			Destroy(this.gameObject);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}
}
