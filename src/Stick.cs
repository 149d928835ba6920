/*
 * Carries a single isSad flag and no behaviour.
 */
using UnityEngine;

public class Stick : MonoBehaviour
{
	public bool isSad;
}
