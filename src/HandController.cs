using UnityEngine;

/// <summary>
/// Holds references to a head and arm parts but never assigns or reads them.
/// </summary>
public class HandController : MonoBehaviour {

    Head curentHead;
    Forearm forearm;
    Shoulder shoulder;
    // Use this for initialization
    void Start ()
    {

    }
	
    // Update is called once per frame
    void Update ()
    {
	    
    }
}
