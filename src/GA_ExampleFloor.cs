/*
 * Colors the floor red and, when an object named Ball hits it, reports game over at the ball's
 * position and destroys that object.
 */
using System;
using UnityEngine;

public class GA_ExampleFloor : MonoBehaviour {
	
	void Start (){
		GetComponent<Renderer>().material.color = Color.red;
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.name.Equals("Ball")){
			GA_ExampleHighScore.GameOver(collision.transform.position);
			
			Destroy(collision.gameObject);
		}
	}  
}
