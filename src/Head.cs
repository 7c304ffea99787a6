/*
 * Marks a body segment of a Thing by kind and, at Start, registers it with the Thing on its
 * parent, which places it in the chain. It also gives square corner points around its centre.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
    /// <summary>
    /// piece1 and piece2 are the two arms on either side of the single center head.
    /// </summary>
    public enum PieceType
    {
        piece1,
        piece2,
        center,
    }

    public PieceType type;
    Thing thing;

    // Use this for initialization
    void Start ()
    {
        thing = transform.parent.GetComponent<Thing>();
        thing.AddHead(this);
        if (type != PieceType.center)
        {
        }
    }
	
    // Update is called once per frame
    void Update ()
    {
	    
    }

    /// <summary>
    /// Corners add or subtract transform.right.x and transform.up.y, taken from unit-length axes;
    /// unrotated this gives (x±1, y±1).
    /// </summary>
    public Vector2 GetTopRightCorner()
    {
        return new Vector2(transform.position.x + transform.right.x,
            transform.position.y + transform.up.y);
    }

    public Vector2 GetDownRightCorner()
    {
        return new Vector2(transform.position.x + transform.right.x,
            transform.position.y - transform.up.y);
    }

    public Vector2 GetDownLeftCorner()
    {
        return new Vector2(transform.position.x - transform.right.x,
            transform.position.y - transform.up.y);
    }

    public Vector2 GetTopLeftCorner()
    {
        return new Vector2(transform.position.x - transform.right.x,
            transform.position.y + transform.up.y);
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        Debug.Log("Collition of " + gameObject.name + " with " + col.gameObject.name);
    }
}
