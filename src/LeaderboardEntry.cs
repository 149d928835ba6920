/*
 * Shows one leaderboard row and relays clicks: a click plays the UI sound and calls the assigned
 * callback, and UpdateProfile fills in the avatar from avatarURL and the country flag.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LeaderboardEntry : MonoBehaviour
{
	public System.Action onClicked;
	public UnityEngine.UI.Text labelRank;
	public UnityEngine.UI.Text labelName;
	public UnityEngine.UI.Text labelScore;
	public UnityEngine.UI.Image imageProfile;
	public UnityEngine.UI.Image imageCountry;
	public string avatarURL;
	public string country;
	public RankStatus rankStatus;
	
	public void OnClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		if (onClicked != null) onClicked();
	}
	
	public void UpdateProfile()
	{
		if (!string.IsNullOrEmpty(avatarURL))
		{
			// The avatar image is shown only when a sprite comes back and the image still exists;
			// with no URL it is left as it was.
			GameEnginePlayerAccount<PlayerAccount>.GetAvatarFromURL(avatarURL, result => {
				if (result != null && imageProfile != null)
				{
					imageProfile.gameObject.SetActive(true);
					imageProfile.sprite = result;
				}
			});
		}
		
		// The flag is assigned and shown even when country is empty, using whatever sprite the
		// lookup returns.
		imageCountry.sprite =	GameEngineSingleton<PlayerProfile>.Instance.countryFlags.GetFlagForCountryCode(country);
		imageCountry.gameObject.SetActive(true);
	
	}
}
