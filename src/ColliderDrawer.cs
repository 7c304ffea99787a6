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
		// Rebuilt every frame: all right corners first, then all left corners from the last head back.
		List<Vector2> corners = new List<Vector2>();
		foreach (Head h in thing.line){
			corners.Add(h.GetTopRightCorner());
			corners.Add(h.GetDownRightCorner());
		}
		for (int i = thing.line.Count - 1; i >= 0; i--){
			Head h = thing.line[i];
			corners.Add(h.GetDownLeftCorner());
			corners.Add(h.GetTopLeftCorner());
		}

		col.SetPath(0, corners.ToArray());
	}
}
