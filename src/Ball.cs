/*
 * Makes a 3D sphere follow this 2D rigidbody and spin by torque scaled from its velocity.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public Rigidbody sphere;
	Rigidbody2D rid;

	public static Ball instance;

	void Start(){
		instance = this;
		rid = GetComponent<Rigidbody2D>();
	}

	void Update(){
		sphere.transform.position = transform.position;
		// Velocity (1, 0) adds relative torque (19000, 0, 0) every frame.
		sphere.AddRelativeTorque((new Vector3(rid.velocity.x, rid.velocity.y, 0))*19000);
	}

	public void ResetPosition(){
		transform.position = Vector3.zero;
	}
}
