/*
 * Profile popup that shows the local player's profile straight away, or loads another player's
 * profile by ID and closes itself if loading fails.
 */
using UnityEngine;

public class MenuPlayerProfilePopup : Menu
{
	public string playerID;
	public PanelProfile panelProfile;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		panelProfile.gameObject.SetActive(true);
		panelProfile.ShowLoading();
		PlayerAccountProfile local = GameEngineSingleton<PlayerAccount>.Instance.userProfile;
		if (string.IsNullOrEmpty(playerID) || (local != null && playerID == local.userPlayerAccountID))
		{
			panelProfile.ShowProfile(local);
			return;
		}
		// The ID is captured so a late response is dropped if the popup has closed or now shows a
		// different player.
		string requested = playerID;
		GameEngineSingleton<PlayerAccount>.Instance.LoadProfile(requested, delegate(PlayerAccountProfile profile)
		{
			if (IsOpen && requested == playerID)
			{
				panelProfile.ShowProfile(profile);
			}
		}, delegate(GameEnginePlayerAccountError error)
		{
			CloseSelf();
		});
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		CloseSelf();
	}
}
