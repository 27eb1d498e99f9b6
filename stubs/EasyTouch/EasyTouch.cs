// Stand-in for the EasyTouch joystick and button package: the components and static events the
// scripts subscribe to, and host-side calls that raise them as a player's touches would.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
	public bool blockInEditor;
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public delegate void JoystickMoveEndHandler(MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveEndHandler On_JoystickMoveEnd;
	static EasyJoystick() { Host.Resetting += () => { On_JoystickMove = null; On_JoystickMoveEnd = null; }; }

	/// <summary>Host side: the stick pushed to the given axis.</summary>
	public static void Move(float x, float y)
	{
		if (On_JoystickMove != null) On_JoystickMove(new MovingJoystick { joystickAxis = new Vector2(x, y) });
	}
	/// <summary>Host side: the stick let go.</summary>
	public static void MoveEnd()
	{
		if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(new MovingJoystick());
	}
}

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonDownHandler(string buttonName);
	public delegate void ButtonPressHandler(string buttonName);
	public delegate void ButtonUpHandler(string buttonName);
	public static event ButtonDownHandler On_ButtonDown;
	public static event ButtonPressHandler On_ButtonPress;
	public static event ButtonUpHandler On_ButtonUp;
	static readonly System.Collections.Generic.List<string> held = new System.Collections.Generic.List<string>();
	static EasyButton()
	{
		Host.Resetting += () => { On_ButtonDown = null; On_ButtonPress = null; On_ButtonUp = null; held.Clear(); };
	}
	static void Pressing()
	{
		foreach (string name in held.ToArray())
			if (On_ButtonPress != null) On_ButtonPress(name);
	}

	/// <summary>Host side: the named button pressed; it raises On_ButtonPress each step until Release.</summary>
	public static void Press(string name)
	{
		if (held.Count == 0) Host.Stepping += Pressing;
		held.Add(name);
		if (On_ButtonDown != null) On_ButtonDown(name);
	}
	/// <summary>Host side: the named button let go.</summary>
	public static void Release(string name)
	{
		held.Remove(name);
		if (held.Count == 0) Host.Stepping -= Pressing;
		if (On_ButtonUp != null) On_ButtonUp(name);
	}
	/// <summary>Host side: a tap, down and up in one step.</summary>
	public static void Tap(string name)
	{
		if (On_ButtonDown != null) On_ButtonDown(name);
		if (On_ButtonUp != null) On_ButtonUp(name);
	}
}
