/*
 * Tints the attached renderer's material gray once at start.
 */
using UnityEngine;

public class GA_ExampleWall : MonoBehaviour {
	
	void Start(){
		GetComponent<Renderer>().material.color = Color.gray;
	}
}
