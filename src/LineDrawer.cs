/*
 * Draws the chain as line segments between consecutive heads, in the same order as
 * Thing.RebuildLine: piece1 reversed, then center, then piece2. Each segment uses the LineRenderer
 * of the head at the same index in thing.line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LineDrawer : MonoBehaviour
{
    LineRenderer lr;
    Thing thing;
    public Vector3[] resultPositionsArray;

    // Use this for initialization
    void Start ()
    {
        lr = GetComponent<LineRenderer>();
        thing = GetComponent<Thing>();
    }
	
    // Update is called once per frame
    void Update ()
    {
        if (thing.piece1.Count > 0 && thing.piece2.Count > 0 && thing.center)
        {
            List<Head> listOfPeces = new List<Head>(thing.piece1);
            listOfPeces.Reverse();
            listOfPeces.Add(thing.center);
            IEnumerable<Head> results = listOfPeces.Concat(thing.piece2);
            var v3res = results.Select(h => h.transform.position);
            resultPositionsArray = v3res.ToArray();

            // ToArray enumerates the query again, so this copy is separate and shifting its z by
            // −0.1 leaves resultPositionsArray unchanged.
            var newArr = v3res.ToArray();
            for (int i = 0; i < newArr.Length; i++)
            {
                newArr[i].z -= .1f;
            }

            // Five heads give four segments, drawn on line[0] to line[3].
            for (int i = 0; i < newArr.Length - 1; i++)
            {
                LineRenderer ren = thing.line[i].gameObject.GetComponent<LineRenderer>();
                ren.SetVertexCount(2);
                ren.SetPosition(0, newArr[i]);
                ren.SetPosition(1, newArr[i + 1]);

            }

            // Renderers past the last segment, including the final head's when line matches the
            // heads, get zero vertices and show nothing.
            if (thing.line.Count > newArr.Length - 1)
            {
                for (int i = newArr.Length - 1; i < thing.line.Count; i++)
                {
                    LineRenderer ren = thing.line[i].GetComponent<LineRenderer>();
                    ren.SetVertexCount(0);
                }
            }
        }
    }

    void Stretch()
    {
    }

    Vector2 V2HeadPos(Head h)
    {
        return new Vector2(h.transform.position.x, h.transform.position.y);
    }

}
