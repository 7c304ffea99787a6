/*
 * Drives a rigidbody sideways from the horizontal input axis by applying the velocity change
 * needed to reach Speed times the axis value.
 */
using UnityEngine;

public class GA_ExampleController : MonoBehaviour {
	
	public float Speed = 1.0f;
	public float MaxVelocityChange = 10.0f;
	
	
	// Update is called once per frame
	void Update () {
		
		
		Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
		targetVelocity *= Speed;
		
		Vector3 velocity = GetComponent<Rigidbody>().velocity;
		Vector3 velocityChange = (targetVelocity - velocity);
		// Caps the change per frame: a target of 12 from rest with a cap of 10 applies 10.
		velocityChange.x = Mathf.Clamp(velocityChange.x, -MaxVelocityChange, MaxVelocityChange);
		velocityChange.y = 0;
		velocityChange.z = 0;
		
		
		GetComponent<Rigidbody>().AddForce(velocityChange, ForceMode.VelocityChange);		
	}
}
