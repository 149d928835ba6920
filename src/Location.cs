/*
 * Groups the scene references for one location: its field objects, both baskets and its camera.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
	public int no;
	public Transform FieldObjects;
	public Transform BasketLeft;
	public Transform BasketRight;
	public Camera camera;
}
