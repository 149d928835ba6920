/*
 * Spins the object around the world vertical axis at speed degrees per second and bobs it around
 * its starting height.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
	public float animationHeight = 0.5f;
	public float speed = 360.0f;
	float initialY;
	float heightPingPong;

	// Use this for initialization
	void Start ()
	{
		initialY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.RotateAround (transform.position, Vector3.up, speed * Time.deltaTime);
		
		// PingPong moves between 0 and animationHeight, and subtracting half centers it, so the
		// default 0.5 bobs 0.25 above and below the start.
		heightPingPong = Mathf.PingPong(Time.time, animationHeight);
		Vector3 v = transform.position;
		v.y = initialY + heightPingPong - animationHeight/2;
		transform.position = v;
	}
}
