/*
 * Wraps Unity's Input so all input reads go through one object. It also holds the currently
 * selected UI object and takes its touch flag from the build configuration.
 */
using UnityEngine;

public class GameEngineInput : MonoBehaviour
{
	/// <summary>
	/// Copied from the static build configuration when the component is created; later changes to
	/// that configuration do not reach it.
	/// </summary>
	public bool hasTouch = GameEngine.buildConfiguration.touchSupported;

	public GameObject selectedGameObject { get; set; }

	public Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}

	public Touch[] touches
	{
		get { return Input.touches; }
	}

	/// <summary>
	/// Empty joystick names are skipped, so only a non-empty name counts as a connected controller.
	/// </summary>
	public bool IsControllerConnected()
	{
		foreach (string name in Input.GetJoystickNames())
			if (!string.IsNullOrEmpty(name))
				return true;
		return false;
	}

	public bool GetMouseButtonDown(int button)
	{
		return Input.GetMouseButtonDown(button);
	}

	public bool GetMouseButtonUp(int button)
	{
		return Input.GetMouseButtonUp(button);
	}

	public bool GetMouseButton(int button)
	{
		return Input.GetMouseButton(button);
	}

	public float GetAxis(string axisName, int playerIndex)
	{
		return Input.GetAxis(axisName, playerIndex);
	}

	public bool GetButton(string buttonName, int playerIndex)
	{
		return Input.GetButton(buttonName, playerIndex);
	}

	public bool GetButtonDown(string buttonName, int playerIndex)
	{
		return Input.GetButtonDown(buttonName, playerIndex);
	}
}
