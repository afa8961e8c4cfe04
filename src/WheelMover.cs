using UnityEngine;

public class WheelMover : MonoBehaviour {
	[Header("Select any of rotation axis")]
	public bool X;
	public bool Y;
	public bool Z;
	public float turnSpeed=10f;
	public float direction=1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(X){
		// Rotation is per frame, not scaled by time, so speed depends on frame rate.
		transform.Rotate(turnSpeed* direction, 0, 0, Space.Self);
		}
		if(Y){
		transform.Rotate(0, turnSpeed* direction, 0, Space.Self);
		}
		if(Z){
		transform.Rotate(0, 0, turnSpeed* direction, Space.Self);
		}
	}
}
