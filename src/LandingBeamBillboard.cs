/*
 * After movement each frame, turns the object to face the same direction as the main camera.
 */
using UnityEngine;

public class LandingBeamBillboard : MonoBehaviour
{
	void LateUpdate()
	{
		transform.forward = Camera.main.transform.forward;
	}
}
