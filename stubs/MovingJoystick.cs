// Stand-in for EasyTouch's joystick event: the two values that the game reads.
using UnityEngine;

public class MovingJoystick
{
	/// <summary>Stick position, each axis from -1 to 1.</summary>
	public Vector2 joystickAxis;
	/// <summary>The axis scaled by the joystick's speed.</summary>
	public Vector2 joystickValue;
}
