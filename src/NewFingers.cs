using UnityEngine;

/// <summary>
/// Holds a head and a position that are never used.
/// </summary>
public class NewFingers : MonoBehaviour
{
    public Head currenHead;
    Vector3 currentPosition;
    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update ()
    {
	    
    }
}
