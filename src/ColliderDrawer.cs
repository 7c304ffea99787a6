using UnityEngine;
using System.Collections.Generic;

public class ColliderDrawer : MonoBehaviour {

	Thing thing;
	PolygonCollider2D col;

	void Start () {
		col = GetComponent<PolygonCollider2D>();
		thing = GetComponent<Thing>();
	}

	void Update () {
		// Without a line, the collider keeps its last path.
		if (thing.line == null)
			return;
		// Rebuilt every frame: all right corners first, then all left corners.
		List<Vector2> corners = new List<Vector2>();
		foreach (Head h in thing.line){
			corners.Add(h.GetTopRightCorner());
			corners.Add(h.GetDownRightCorner());
		}
		foreach (Head h in thing.line){
			corners.Add(h.GetDownLeftCorner());
			corners.Add(h.GetTopLeftCorner());
		}

		col.SetPath(0, corners.ToArray());
	}
}
