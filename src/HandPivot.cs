/*
 * Keeps an arm attached to a head and decides, each LateUpdate, whether its fingers hold on or get
 * pulled to a new grip point around the head. Start finds the shoulder, forearm and fingers among
 * the children. LateUpdate then compares the head-to-fingers distance with the reach limits and
 * uses the current head's MoveScript.ang to place the grip. MoveScript and Thing reassign
 * currentHead when heads are added or removed.
 */
using UnityEngine;

public class HandPivot : HandBehaviour
{
	
    public Head currentHead;
    Vector3 offset;
    Shoulder shoulder;
    Forearm forearm;
    Fingers fingers;
    HingeJoint2D jointPivot;
    HingeJoint2D jointElbow;
    HingeJoint2D jointFingers;
    public bool rightHand;
    public Transform newHandPosition;
    Vector3 fingersOffset;
    public float dist;
    public float jointPivotAngle;
    public float jointElbowAngle;
    public float maxDist = 2f;
    public float minDist = 1f;
    float delayToMoveHands = .5f;

    void Start()
    {
        base.Start();
        offset = -currentHead.transform.position + transform.position;
        shoulder = transform.GetComponentInChildren<Shoulder>();
        forearm = transform.GetComponentInChildren<Forearm>();
        fingers = transform.GetComponentInChildren<Fingers>();
        jointPivot = GetComponent<HingeJoint2D>();
        jointElbow = shoulder.GetComponent<HingeJoint2D>();
        jointFingers = forearm.GetComponent<HingeJoint2D>();
        fingersOffset = -currentHead.transform.position + fingers.transform.position;
        // Right arms get a shorter reach limit of 1.7 instead of the default 2.
        if (rightHand)
        {
            maxDist = 1.7f;
        }
    }


    void LateUpdate()
    {
        if (currentHead.transform != transform.parent)
        {
        }
        dist = Vector3.Distance(currentHead.transform.position, fingers.transform.position);
        // Pins the pivot to its parent's origin every frame.
        transform.localPosition = Vector3.zero;
        jointPivotAngle = FixAngle(jointElbow.jointAngle);
        jointElbowAngle = FixAngle(jointFingers.jointAngle);
        if (minDist < dist && dist < maxDist)
        {
            fingers.holdOn = true;
        } else
        if (minDist > dist)
        {
            fingers.holdOn = true;
        } else
        if (maxDist < dist)
        {
            // The delay counts down every frame below, even while in reach. So after half a second
            // in reach, the first over-reach frame regrips at once; otherwise the fingers let go
            // until the delay runs out.
            if (delayToMoveHands > 0)
            { 
                fingers.holdOn = false;
            }
            else
            {
                fingers.holdOn = true;
                // The grip point sits on a circle round the head: right arms at the head angle
                // minus 50° with radius 1.5, left arms at minus 95° with radius 2.075. With ang 90
                // the right grip is about (1.15, 0.96) from the head, and the 550 step reaches it
                // in one call.
                float ang = currentHead.GetComponent<MoveScript>().ang + (this.rightHand ? -50 : -95);
                Vector3 temp = fingers.transform.position;
                temp.x = Mathf.Cos(ang*Mathf.Deg2Rad) * (rightHand? 1.5f : 2.075f) + currentHead.transform.position.x;
                temp.y = Mathf.Sin(ang*Mathf.Deg2Rad) * (rightHand? 1.5f : 2.075f) + currentHead.transform.position.y;
                fingers.currentPos = Vector3.MoveTowards(fingers.transform.position, temp,550f);
                delayToMoveHands = .5f;
            }

        }

        delayToMoveHands -= Time.deltaTime;
    }

    void ResetAll()
    {
        Reset();
        shoulder.Reset();
        forearm.Reset();
        fingers.Reset();
    }

    /// <summary>
    /// Shifts by one turn at most: −30 becomes 330 and 370 becomes 10.
    /// </summary>
    float FixAngle(float angle)
    {
        if (angle > 360) angle -= 360;
        if(angle < 0) angle+= 360;
        return angle;
    }
}
