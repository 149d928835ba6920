/*
 * Login menu that runs a Facebook login behind the spinner. It shows any error message in its
 * label and closes itself on success.
 */
using UnityEngine.UI;

public class MenuLoginZendator : Menu
{
	public Text labelMessage;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		// Clears any message left over from a previous visit.
		labelMessage.text = string.Empty;
	}

	public void OnLoginFacebook()
	{
		labelMessage.text = string.Empty;
		ShowSpinner(null);
		GameEngineSingleton<PlayerAccount>.Instance.LoginFacebook(delegate(GameEnginePlayerAccountLoginResult result)
		{
			HideSpinner();
			if (result.error != null)
			{
				labelMessage.text = result.error.errorMessage;
				return;
			}
			CloseSelf();
		});
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		CloseSelf();
	}
}
