/*
 * Input kinds for a Thing; Thing.InitControl reads AI and Human.
 */
using UnityEngine;

public enum Control
{
    AI,
    Human,
    ForceTouch
}

public class ThingInputManager : MonoBehaviour
{
	
}
