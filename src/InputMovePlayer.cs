using UnityEngine;

/// <summary>
/// Keyboard input: the standard axes steer, Space stretches and Left Control shrinks.
/// </summary>
public class InputMovePlayer : InputMove
{
    // Update is called once per frame
    void Update ()
    {
        Inp = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        Shrinking = Input.GetKey(KeyCode.LeftControl);
        Stretching = Input.GetKey(KeyCode.Space);
    }
}
