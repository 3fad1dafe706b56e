/*
 * Carries one call's movement vector and fire flags; IsMoving checks only the x and z components
 * of movement.
 */
using UnityEngine;

public class InputInfo
{
	public Vector3 moveDirection = Vector3.zero;
	public bool fire = false;
	public bool stopFire = false;

    public bool IsMoving()
    {
        if (moveDirection.x != 0 || moveDirection.z != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
