/*
 * Shows text for a set time and then hides. Each Show cancels the pending hide, so the latest call
 * sets the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
	public Text labelText;

	public void Show(string text, float duration)
	{
		labelText.text = text;
		gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", duration);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
