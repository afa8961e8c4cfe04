using UnityEngine;

public class Rotate : MonoBehaviour {

	Vector3 angle;
	// Use this for initialization
	void Start () {
		// Keeps the starting x and z angles. Only y changes.
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// 100 degrees per second, whatever the frame rate.
		angle.y += Time.deltaTime * 100;
		this.transform.eulerAngles = angle;	
	}
}
