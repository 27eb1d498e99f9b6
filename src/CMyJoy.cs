using UnityEngine;

public class CMyJoy : MonoBehaviour
{
	// Use this for initialization
	private void Awake ()
	{
		// Stops the joystick from taking input inside the editor.
		GetComponent<EasyJoystick> ().blockInEditor = true;
	}
}
