// Stand-in for the Facebook SDK: sign-in hands back the token of the user the host signed in; invites are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEngineFacebook : MonoBehaviour
{
	public static string hostAccessToken;

	public List<string> invites = new List<string>();

	public void Login(Action<string> onToken, Action<string> onError)
	{
		if (string.IsNullOrEmpty(hostAccessToken))
		{
			Debug.Log("Facebook: sign-in failed");
			if (onError != null)
				onError("Facebook sign-in failed: no user signed in");
			return;
		}
		Debug.Log("Facebook: signed in");
		if (onToken != null)
			onToken(hostAccessToken);
	}

	public void InviteFriends(string message)
	{
		invites.Add(message);
		Debug.Log("Facebook: invite sent: " + message);
	}
}
