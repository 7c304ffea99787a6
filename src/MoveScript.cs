/*
 * Moves one head of a Thing and grows or shrinks the chain from it. Each frame it sets the
 * velocity from the InputMove's direction. While stretching it clones itself into a new tip once
 * far enough from its linked head; while shrinking it pulls toward that head and merges into it.
 * The public ang is read by HandPivot to place grips.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{

    public float walkSpeed;
    DistanceJoint2D joint;
    public float curSpeed = 5f;
    public float maxSpeed = 5f;
    public Head linkedPart;
    Thing thing;
    Head thatHead;
    public InputMove inpMove;
    /// <summary>
    /// Frame countdown: the collider is switched on at the third Update, when the count falls from
    /// 2 to 1.
    /// </summary>
    int colEnabelDelay = 4;
    public float ang;

    void Awake()
    {
        joint = GetComponent<DistanceJoint2D>();
        linkedPart = joint.connectedBody.GetComponent<Head>();
        // Ignores the connected body's collider, so a shrinking head can close in on its link and
        // merge into it.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), joint.connectedBody.GetComponent<Collider2D>());
    }

    // Use this for initialization
    void Start ()
    {
        thing = transform.parent.GetComponent<Thing>();
        thatHead = GetComponent<Head>();
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, ang));
        // InputMove.Start also writes this field, so components that Thing.InitControl adds later
        // replace the one taken here.
        inpMove = GetComponent<InputMove>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (colEnabelDelay > 0)
        {
            colEnabelDelay--;
            if (colEnabelDelay == 1)
            {
                GetComponent<CircleCollider2D>().enabled = true;
            }
        }

        if (inpMove.Stretching && thing.line.Count < thing.maxLeght)
        {
            joint.enabled = false;
            joint.distance = Vector3.Distance(transform.position,linkedPart.transform.position);
            if (GetComponent<DistanceJoint2D>().distance > 1.3f)
            {
                // Hands are lifted off before cloning so the copy is made without them, then moved
                // onto it. The clone becomes the moving tip, while this head keeps its joint and
                // stops updating once disabled.
                HandPivot[] hands = transform.GetComponentsInChildren<HandPivot>();
                foreach (var hand in hands)
                {
                    hand.transform.parent = this.transform.parent;
                }
                GameObject newHead = Instantiate(gameObject, transform.position, Quaternion.identity) as GameObject;
                newHead.transform.parent = transform.parent;
                foreach (HandPivot hand in hands)
                {
                    hand.transform.parent = newHead.transform;
                    hand.currentHead = newHead.GetComponent<Head>();
                }
                newHead.GetComponent<DistanceJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
                newHead.GetComponent<MoveScript>().linkedPart = GetComponent<Head>();
                newHead.GetComponent<CircleCollider2D>().enabled = false;
                joint.enabled = true;
                // Head.Start on the clone calls AddHead again, and the Contains check keeps it
                // from being listed twice.
                thing.AddHead(newHead.GetComponent<Head>());
                this.enabled = false;
            }
        }
        else if (inpMove.Shrinking)
        {
            joint.enabled = false;
            joint.distance = Vector3.Distance(transform.position,linkedPart.transform.position);
            // At curSpeed 5 and a 0.02 s frame the head closes 0.1 units.
            float actualStep = curSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position,linkedPart.transform.position,actualStep);
            // The distance was measured before this frame's move. Heads linked to the center never
            // merge, so each arm keeps at least one head.
            if (GetComponent<DistanceJoint2D>().distance < .65f && linkedPart.type != Head.PieceType.center)
            {

                HandPivot[] hands = transform.GetComponentsInChildren<HandPivot>();

                foreach (HandPivot hand in hands)
                {
                    hand.transform.parent = linkedPart.transform;
                    hand.currentHead = linkedPart;
                }
                // The linked head's script was disabled when it spawned this one; enabling it
                // makes it the moving tip again.
                linkedPart.GetComponent<MoveScript>().enabled = true;
                thing.RemoveHead(GetComponent<Head>());
                Destroy(gameObject);
            }
        }
        else
        {
            joint.enabled = true;
        }
        // Lerp from 0 with t 0.8 gives 0.8 × Inp × curSpeed, so Inp (1, 0) with speed 5 gives a
        // velocity of (4, 0).
        GetComponent<Rigidbody2D>().velocity = new Vector2(
            Mathf.Lerp(0, inpMove.Inp.x * curSpeed, .8f),
            Mathf.Lerp(0, inpMove.Inp.y * curSpeed, .8f));
        
        RotateHead();
    }

    void RotateHead(Vector2 velocity)
    {
        Vector2 refVec = new Vector2(0f, 1);

        if (GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {
            Vector2 fromVec = velocity;
            // With y flipped, Angle gives 0 to 180 and the cross product's sign picks the side:
            // velocity (1, 0) gives 90 and (−1, 0) gives 270.
            fromVec.y = fromVec.y * -1;
            ang = Vector2.Angle(refVec, fromVec);
            
            Vector3 cross = Vector3.Cross(refVec, fromVec);
            if (cross.z > 0)
                ang = 360 - ang;

            Quaternion rot = Quaternion.Euler(new Vector3(0, 0, ang));
            // Turns at most 5 degrees per frame toward the target angle.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 5f);
        }
    } 

    void RotateHead()
    {
        RotateHead(GetComponent<Rigidbody2D>().velocity);
    }
}
