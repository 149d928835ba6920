// Stand-in for the platform's share sheet: records each shared text and logs it.
using System.Collections.Generic;
using UnityEngine;

public class GameEngineSharing : MonoBehaviour
{
	public List<string> shared = new List<string>();

	public void ShareText(string subject, string text)
	{
		shared.Add(subject + ": " + text);
		Debug.Log("Sharing: " + subject + ": " + text);
	}
}
