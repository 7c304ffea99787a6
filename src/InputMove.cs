/*
 * Common input source that a head's MoveScript reads: a direction plus stretch and shrink flags,
 * which subclasses set through the protected setters. Start writes this component into the sibling
 * MoveScript's inpMove.
 */
using UnityEngine;

public class InputMove : MonoBehaviour
{
    public Vector2 inp;
    bool stretching;
    bool shrinking;

    public Vector2 Inp
    {
        get
        {
            return inp;
        }
        protected set
        {
            inp = value;
        }
    }

    public bool Stretching
    {
        get
        {
            return stretching;
        }
        protected set
        {
            stretching = value;
        }
    }

    public bool Shrinking
    {
        get
        {
            return shrinking;
        }
        protected set
        {
            shrinking = value;
        }
    }

    protected virtual void Start()
    {
        GetComponent<MoveScript>().inpMove = this;
    }
}
