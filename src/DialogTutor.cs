/*
 * Dialog that types out its joined texts at charactersPerSecond, counted from when it opened. If
 * it was already shown, the full text appears at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogTutor : Dialog
{
	public bool enableBackToMenuButton;
	public bool alreadyShown;
	public List<string> texts;
	public float charactersPerSecond = 40f;

	string fullText = string.Empty;
	float openedAt;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		panelButtonLeft.SetActive(enableBackToMenuButton);
		fullText = texts != null ? string.Join("\n", texts) : string.Empty;
		openedAt = Time.realtimeSinceStartup;
		labelText.text = alreadyShown ? fullText : string.Empty;
	}

	public override void Update()
	{
		base.Update();
		if (IsOpen && labelText.text.Length < fullText.Length)
		{
			// Uses real time, so typing goes on while timeScale is 0. At 40 per second, half a
			// second after opening shows 20 characters.
			int count = (int)((Time.realtimeSinceStartup - openedAt) * charactersPerSecond);
			labelText.text = fullText.Substring(0, Math.Min(fullText.Length, count));
		}
	}
}
