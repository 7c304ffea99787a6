/*
 * Keeps an end sprite on the first or last head of a Thing's line and does nothing until Init.
 * piece1 sprites follow line[0] and the others follow the last head, so the sprite moves to the
 * new tip as heads are added or removed.
 */
using UnityEngine;

public class SpriteManagerHead : MonoBehaviour
{
    Head.PieceType headType;
    Thing thing;
    Head currentHead;
    bool inited = false;

    public bool Inited
    {
        get
        {
            return inited;
        }
    }

    public void Init(Head curHead, Thing thing)
    {
        this.thing = thing;
        this.currentHead = curHead;
        this.headType = currentHead.type;
        inited = true;
    }

    void Update()
    {
        if (!inited)
            return;
        currentHead = headType == Head.PieceType.piece1 ? thing.line[0] : thing.line[thing.line.Count - 1];
        transform.position = currentHead.transform.position - (Vector3.forward * 2);
        Vector3 angle = currentHead.transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(angle);

    }
}
