/*
 * Point-in-rect test with left and bottom edges inclusive, right and top exclusive.
 */
using UnityEngine;

public static class GameEngineMath
{
	public static bool DoesLeftBottomRectContainPoint(Rect rect, Vector2 point)
	{
		return point.x >= rect.x && point.x < rect.x + rect.width && point.y >= rect.y && point.y < rect.y + rect.height;
	}
}
