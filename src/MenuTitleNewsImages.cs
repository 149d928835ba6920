/*
 * Serializable pairing of a name with a sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuTitleNewsImages
{
	public string name;
	public Sprite sprite;
}
