/*
 * Samples the ControlFreak2 virtual axes and buttons on each call and stores them in public
 * fields, so state classes read one frame's input snapshot instead of querying CF2Input
 * themselves.
 */
using UnityEngine;
using ControlFreak2;

public class InputManager
{
    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public bool attack;
    [HideInInspector]
    public bool charge;
    [HideInInspector]
    public bool blockPress;
    [HideInInspector]
    public bool blockHold;
    [HideInInspector]
    public bool ki;
    [HideInInspector]
    public bool teleport;    
    [HideInInspector]
    public bool screenTab;

    public void UpdateInput()
    {
        moveX = CF2Input.GetAxis("Horizontal");

        moveY = CF2Input.GetAxis("Vertical");

        Vector2 input = new Vector2(moveX, moveY);
        // Normalizing rescales input to unit length, so (1,1) becomes about (0.707,0.707). A small
        // nonzero stick also becomes length 1, and (0,0) stays zero.
        input.Normalize();
        moveX = input.x;
        moveY = input.y;

        attack = CF2Input.GetButtonDown("ATK");

        ki = CF2Input.GetButtonDown("KI");

        teleport = CF2Input.GetButtonDown("TELEPORT");

        blockPress = CF2Input.GetButtonDown("BLOCK");

        blockHold = CF2Input.GetButton("BLOCK");

        charge = CF2Input.GetButton("CHARGE");

        screenTab = CF2Input.GetButtonDown("SCREEN_TAB");
    }
}
