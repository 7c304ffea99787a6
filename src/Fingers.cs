/*
 * Pins the object at a stored position while holdOn is set, and otherwise keeps recording wherever
 * it moves.
 */
using UnityEngine;

public class Fingers : HandBehaviour {

	public Vector3 currentPos;
	public bool holdOn = true;

	void Start () {
		base.Start();
		currentPos = transform.position;
	}
	
	void Update () {
		if (holdOn){
			transform.position = currentPos;
		}
		else {
			currentPos = transform.position;
		}
	}
}
