/*
 * Reads on-screen joystick input through CnControls for one end of the chain. piece1 heads use the
 * First axes and button, and every other head uses the Last ones.
 */
using UnityEngine;

public class InputMovePlayerMobile : InputMove
{
    string horizontalAxisName = string.Empty;
    string verticalAxisName = string.Empty;
    string shringButton = string.Empty;

    protected override void Start()
    {
        base.Start();
        Head hd = GetComponent<Head>();
        if (hd.type == Head.PieceType.piece1)
        {
            horizontalAxisName = "HorizontalFirst";
            verticalAxisName = "VerticalFirst";
            shringButton = "ShringFirst";
        }
        else
        {
            horizontalAxisName = "HorizontalLast";
            verticalAxisName = "VerticalLast";
            shringButton = "ShringLast";
        }
    }
	
    // Update is called once per frame
    void Update ()
    {
        Vector2 temp = new Vector2(CnControls.CnInputManager.GetAxis(horizontalAxisName), CnControls.CnInputManager.GetAxis(verticalAxisName));
        
            // Stretching means a stick pushed fully along one axis: (1, 0) stretches, (0.7, 0.7)
            // does not.
            Stretching = Mathf.Abs(temp.x) == 1 || Mathf.Abs(temp.y) == 1;
        Inp = temp;
        Shrinking = CnControls.CnInputManager.GetButton(shringButton);
    }
}
