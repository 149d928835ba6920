/*
 * Serializable pairing of a name with an audio clip.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuTitleNewsSounds
{
	public string name;
	public AudioClip audioClip;
}
