using UnityEngine;

/// <summary>
/// Stores the local pose at start so Reset can put the transform back exactly where the scene
/// placed it.
/// </summary>
public class HandBehaviour : MonoBehaviour, IHandReseter
{
    protected Vector3 startPos;
    protected Quaternion startRot;
    // Use this for initialization
    protected virtual void Start ()
    {
        startPos = transform.localPosition;
        startRot = transform.localRotation;
    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }

    /// <summary>
    /// Restores local, not world, position and rotation, so the reset pose follows whatever parent
    /// it has now.
    /// </summary>
    public virtual void Reset()
    {
        transform.localPosition = startPos;
        transform.localRotation = startRot;
    }
}
