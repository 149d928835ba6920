using UnityEngine;

public class MenuPlayerProfilePopup : Menu
{
	public string playerID;
	public PanelProfile panelProfile;
	public GameObject panelLoading;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		panelLoading.SetActive(true);
		panelProfile.gameObject.SetActive(false);
		PlayerAccountProfile local = GameEngineSingleton<PlayerAccount>.Instance.userProfile;
		if (string.IsNullOrEmpty(playerID) || (local != null && playerID == local.userPlayerAccountID))
		{
			ShowProfile(local);
			return;
		}
		string requested = playerID;
		GameEngineSingleton<PlayerAccount>.Instance.LoadProfile(requested, delegate(PlayerAccountProfile profile)
		{
			if (IsOpen && requested == playerID)
			{
				ShowProfile(profile);
			}
		}, delegate(GameEnginePlayerAccountError error)
		{
			CloseSelf();
		});
	}

	void ShowProfile(PlayerAccountProfile profile)
	{
		panelLoading.SetActive(false);
		panelProfile.gameObject.SetActive(true);
		panelProfile.ShowProfile(profile);
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		CloseSelf();
	}
}
