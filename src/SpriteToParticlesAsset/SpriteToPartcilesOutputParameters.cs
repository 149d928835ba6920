/*
 * Enums select sprite or image rendering and dynamic or static mode; SimpleEvent is a
 * parameterless void delegate.
 */
using UnityEngine;

namespace SpriteToParticlesAsset
{
	public enum RenderSystemUsing
	{
		SpriteRenderer = 0,
		ImageRenderer = 1
	}

	public enum SpriteMode
	{
		Dynamic = 0,
		Static = 1
	}

	public delegate void SimpleEvent();
}
