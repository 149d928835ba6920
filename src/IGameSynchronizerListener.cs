/*
 * Receives match start, countdown and leave events, plus taunt sounds, which return a bool.
 */
using UnityEngine;

public interface IGameSynchronizerListener
{
	void OnStartMatch();
	void OnStartCountdown();
	void OnLeaveGame();
	bool OnTauntSound(AudioClip clip);
}
