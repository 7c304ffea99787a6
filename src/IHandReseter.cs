/*
 * Single Reset call; HandBehaviour implements it by restoring its recorded local pose.
 */
using UnityEngine;

public interface IHandReseter
{
    void Reset();
}
