/*
 * Spins a yellow target until a Ball hits it, then scores 10 under the target's name, flashes
 * green for half a second, and resumes spinning.
 */
using UnityEngine;
using System.Collections;

public class GA_ExampleTarget : MonoBehaviour {
	
	public float SpinSpeed = 0.5f;
	
	private bool _hit = false;
	
	void Start() {
		GetComponent<Renderer>().material.color = Color.yellow;
	}
	
	void Update () {
		
		if(!_hit)
			GetComponent<Rigidbody>().AddTorque(Vector3.forward * SpinSpeed);
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.name.Equals("Ball") && !_hit){
			GA_ExampleHighScore.AddScore(10, this.gameObject.name, collision.transform.position);
			StartCoroutine(FlashColor(0.5f));
		}
	}
	
	/// <summary>
	/// Sets _hit first, so later hits and the spinning pause until the wait ends.
	/// </summary>
	IEnumerator FlashColor(float duration){
		_hit = true;
		
		GetComponent<Renderer>().material.color = Color.green;
		
		yield return new WaitForSeconds(duration);
		
		_hit = false;
		
		GetComponent<Renderer>().material.color = Color.yellow;
	}
}
