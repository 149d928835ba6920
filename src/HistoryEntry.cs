/*
 * Fills one match-history row. SetResult writes the score pair and colours the row by result code,
 * and UpdateProfile loads the avatar sprite from avatarURL through a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryEntry : MonoBehaviour 
{
	public Color colorWin;
	public Color colorLose;
	public Color colorDraw;

	public Image imageBackground;
	public Text  textResult;

	public Text  labelName;
	public Image imageProfile;
	public string playerID;
	public string avatarURL;

	public Text  labelScore;

	public Button buttonViewProfile;

	public void SetResult(int result, int score, int scoreOp)
	{
		// For example, score 3 and scoreOp 1 give "3 : 1".
		labelScore.text=""+score+" : "+scoreOp;

		// Codes are 0 for lose, 1 for draw and 2 for win. Any other value leaves the background
		// and the text unchanged.
		if (result == 0)
		{
			imageBackground.color = colorLose;
			textResult.text = "LOSE";
		}
		if (result == 1)
		{
			imageBackground.color = colorDraw;
			textResult.text = "DRAW";
		}
		if (result == 2)
		{
			imageBackground.color = colorWin;
			textResult.text = "WIN";
		}
	}

	public void UpdateProfile()
	{
		if(avatarURL != null)
		{
			GameEnginePlayerAccount <PlayerAccount>.GetAvatarFromURL(avatarURL, result => {
				// imageProfile is checked again because the callback can arrive after the row has
				// been destroyed.
				if(result != null && imageProfile != null)
				{
					imageProfile.sprite = result;
				}
			});
		}
	}
}
