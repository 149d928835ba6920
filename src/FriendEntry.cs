/*
 * Row for one friend. It shows an online panel when its chat friend reports being online, and it
 * can load the friend's profile to fetch and show their avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendEntry : MonoBehaviour
{
	public string playerID;
	public string facebookID;
	public Text labelName;
	public Image imageProfile;
	public GameObject panelOnline;
	public Button buttonViewProfile;
	public Button buttonRemove;
	public GameEngineChatFriend chatFriend;

	public void Start()
	{
		UpdateOnlineStatus();
	}

	public void UpdateProfile()
	{
		GameEngineSingleton<PlayerAccount>.Instance.LoadProfile(playerID, delegate(PlayerAccountProfile profile)
		{
			// The row may be destroyed before the profile arrives; Unity's overloaded == makes
			// this equal null then, and the callback stops. Missing account or title info also
			// stops it.
			if (this == null || profile.userAccountInfo == null || profile.userAccountInfo.TitleInfo == null)
			{
				return;
			}
			GameEnginePlayerAccount<PlayerAccount>.GetAvatarFromURL(profile.userAccountInfo.TitleInfo.AvatarUrl, delegate(Sprite result)
			{
				// A failed avatar download or a destroyed image leaves the current sprite in
				// place.
				if (result != null && imageProfile != null)
				{
					imageProfile.sprite = result;
				}
			});
		}, delegate(GameEnginePlayerAccountError error)
		{
			Debug.Log("FriendEntry::UpdateProfile " + playerID + ": " + error.errorMessage);
		});
	}

	public void UpdateOnlineStatus()
	{
		panelOnline.SetActive(chatFriend != null && chatFriend.isOnline);
	}
}
