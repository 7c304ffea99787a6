/*
 * Declares a HandBehaviour subtype that adds no members of its own.
 */
using UnityEngine;

public class Forearm : HandBehaviour {
}
