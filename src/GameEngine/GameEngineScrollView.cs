/*
 * Holds a vertical scroll position that is clamped to the range 0 to 1. Reset puts it back at 1.
 */
using System;
using UnityEngine;

public class GameEngineScrollView : MonoBehaviour
{
	float position = 1f;

	public float verticalNormalizedPosition
	{
		get { return position; }
		set { position = Math.Max(0f, Math.Min(1f, value)); }
	}

	public void Reset()
	{
		position = 1f;
	}
}
