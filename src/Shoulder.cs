/*
 * Arm segment that only inherits start-pose recording and Reset from HandBehaviour.
 */
using UnityEngine;

public class Shoulder : HandBehaviour
{
}
