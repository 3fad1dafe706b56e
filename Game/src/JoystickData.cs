/*
 * Plain holder for a pair of joystick axis values.
 */
using UnityEngine;

public class JoystickData
{
    public float x;
    public float y;
}
