/*
 * Holds one creature's chain of heads as two arm lists around a center head and rebuilds the
 * ordered line whenever a head is added or removed. The first time the line has more than two
 * heads, it binds the end sprites and the four hands to the ends. It then installs their input
 * components according to controlType.
 */
using UnityEngine;
using System.Collections.Generic;

public class Thing : MonoBehaviour
{
    public Head center;
    public Control controlType;
    public SpriteManagerHead headFirst;
    public SpriteManagerHead headLast;
    public HandPivot handsFirstLeft;
    public HandPivot handsFirstRight;
    public HandPivot handsLastLeft;
    public HandPivot handsLastRight;
    public Thing enemy;

    public List<Head> piece1 = new List<Head>();
    public List<Head> piece2 = new List<Head>();

    public List<Head> line = new List<Head>();
    /// <summary>
    /// MoveScript allows stretching only while line.Count is below this.
    /// </summary>
    public int maxLeght = 9;

    public bool canMove = true;

    public Head GetRandomHead()
    {
        // The integer Random.Range excludes its upper bound, so line.Count lets any head of the
        // line be picked, the last one included.
        return line[Random.Range(0, line.Count)];
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
	    
    }

    /// <summary>
    /// Arm heads are added once each; a center head replaces the current one.
    /// </summary>
    public void AddHead(Head h)
    {
        if (h.type == Head.PieceType.piece1)
        {
            if(!piece1.Contains(h))
            {    piece1.Add(h);
                RebuildLine();
            }
        } else
        if (h.type == Head.PieceType.piece2)
        {
            if (!piece2.Contains(h))
            {
                piece2.Add(h);
                RebuildLine();
            }
        }else
        if (h.type == Head.PieceType.center)
        {
                center = h;
                RebuildLine();
        }
    }

    public void RemoveHead(Head h)
    {
        if (h.type == Head.PieceType.piece1)
        {
            piece1.Remove(h);
        }
        else if (h.type == Head.PieceType.piece2)
        {
            piece2.Remove(h);
        }
        RebuildLine();

    }

    public void RebuildLine()
    {
        // The newest piece1 head ends up first: piece1 [a, b], center c and piece2 [d] give line
        // [b, a, c, d].
        line.Clear();
        line.AddRange(piece1);
        line.Reverse();
        line.Add(center);
        line.AddRange(piece2);
        if (!headFirst.Inited || !headFirst.Inited)
        {
            // Ends are bound only while the sprite follower is uninitialised; later rebuilds just
            // refresh line, which the followers read each frame.
            if (line.Count > 2)
            {
                headFirst.Init(line[0], this);
                headLast.Init(line[line.Count - 1], this);
                handsFirstLeft.currentHead = line[0];
                handsFirstRight.currentHead = line[0];
                handsLastLeft.currentHead= line[line.Count - 1];
                handsLastRight.currentHead= line[line.Count - 1];
                InitControl();

            }
        }
    }

    void InitControl()
    {
        // Destroy takes effect at the end of the frame, so old and new InputMove exist together
        // briefly; the new one's Start registers itself with MoveScript.
        Destroy(line[0].gameObject.GetComponent<InputMove>());
        Destroy(line[line.Count - 1].gameObject.GetComponent<InputMove>());
        if (controlType == Control.AI)
        {
            line[0].gameObject.AddComponent<InputMoveAI>();
            line[line.Count - 1].gameObject.AddComponent<InputMoveAI>();
        }
        if (controlType == Control.Human)
        {
            line[0].gameObject.AddComponent<InputMovePlayerMobile>();
            line[line.Count - 1].gameObject.AddComponent<InputMovePlayerMobile>();
        }
    }
}
