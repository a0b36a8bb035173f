// Stand-in for Easy Touch Controls (the on-screen joystick and touch pad plugin): plain .NET replacement.
// The axes MoveHorizontal, MoveVertical, HorizontalLook and VerticalLook are the engine's input axes,
// which the host holds as the touch screen's stand-in.
using UnityEngine;

public static class ETCInput
{
    public static float GetAxis(string axisName)
    {
        return Input.GetAxis(axisName);
    }
}

/// <summary>
/// The on-screen joystick (the move axes).
/// </summary>
public class ETCJoystick : MonoBehaviour
{
}

/// <summary>
/// The touch pad (the look axes).
/// </summary>
public class ETCTouchPad : MonoBehaviour
{
}
