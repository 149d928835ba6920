/*
 * Audio helper that adds one-shot clips to playedClips, counts clicks and fades a background music
 * volume value toward a target.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEngineAudio : MonoBehaviour
{
	public AudioSource audioSourceBackground;
	public AudioClip audioClipClick;
	public AudioClip audioClipBack;
	public int clickCount;
	public List<AudioClip> playedClips = new List<AudioClip>();
	float backgroundMusicVolume = 1f;
	float backgroundMusicTargetVolume = 1f;
	float backgroundMusicFadeSpeed;

	void Awake()
	{
		if (audioSourceBackground == null)
			audioSourceBackground = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		// Moves the volume toward the target by at most speed times frame time and snaps to it
		// when within one step, so it never overshoots. Fading from 1 to 0.4 over 2 s gives speed
		// 0.3, or 0.005 per frame at 60 fps.
		float step = backgroundMusicFadeSpeed * Time.deltaTime;
		if (Mathf.Abs(backgroundMusicTargetVolume - backgroundMusicVolume) <= step)
			backgroundMusicVolume = backgroundMusicTargetVolume;
		else
			backgroundMusicVolume += backgroundMusicTargetVolume > backgroundMusicVolume ? step : -step;
	}

	public void Click(bool isBack = false)
	{
		clickCount++;
		PlayOneShot(isBack ? audioClipBack : audioClipClick, true);
	}

	public void PlayOneShot(AudioClip clip, bool ignorePause = false)
	{
		// Clips are dropped while timeScale is 0 unless ignorePause is set. Click always sets it,
		// so button sounds still play in pause menus.
		if (clip == null || (Time.timeScale == 0f && !ignorePause))
			return;
		playedClips.Add(clip);
	}

	public void SetBackGroundMusicVolume(float volume, float fadeTime)
	{
		backgroundMusicTargetVolume = volume;
		// A fade time of zero or less sets the volume at once and leaves the fade speed unchanged.
		if (fadeTime <= 0f)
			backgroundMusicVolume = volume;
		else
			backgroundMusicFadeSpeed = Mathf.Abs(volume - backgroundMusicVolume) / fadeTime;
	}

	public float GetBackGroundMusicVolume()
	{
		return backgroundMusicVolume;
	}
}
