/*
 * Holds board rotation values and the opponent's rail state; OpponentAttachingRail records whether
 * the opponent is on a rail and where.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour
{
	public float inAirStartRot3d;
	public float rot3dnowSync;
	public bool opponentOnRail;
	public Vector3 opponentRailPosition;

	public void OpponentAttachingRail(bool attaching, Vector3 position)
	{
		opponentOnRail = attaching;
		opponentRailPosition = position;
	}
}
