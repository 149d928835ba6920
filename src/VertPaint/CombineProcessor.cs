/*
 * Enums name brush shapes, the step taken after repacking, and one color channel, R through A,
 * numbered 0 to 3.
 */
using UnityEngine;

namespace VertPaint
{
	public enum BrushStyle {
		None 		= 0,
		Circle		= 1,
		Disc		= 2,
		Sphere		= 3
	}
	
	public enum PostRepackAction
	{
		Nothing = 0,
		Close = 1,
		ResetInputTextures = 2,
		ResetAll = 3
	}
	
	public enum ColorComponent
	{
		R = 0,
		G = 1,
		B = 2,
		A = 3
	}
}
