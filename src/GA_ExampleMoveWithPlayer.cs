/*
 * Keeps this object half a unit above the assigned Player whenever one is set.
 */
using UnityEngine;

public class GA_ExampleMoveWithPlayer : MonoBehaviour {
	
	public GameObject Player;
	
	void Update () {
		if(Player != null)
		this.transform.position = Player.transform.position + new Vector3(0,0.5f,0);
	}
}
