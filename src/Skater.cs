/*
 * Plays the pain clip once through GameEngineAudio, and does nothing when no clip is set.
 */
using UnityEngine;

public class Skater : MonoBehaviour
{
	public AudioClip audioClipPain;

	public void PlayPainSound()
	{
		if (audioClipPain != null)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioClipPain);
		}
	}
}
