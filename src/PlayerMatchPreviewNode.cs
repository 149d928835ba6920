/*
 * Fills one player's card on a match result screen with name, rank, profile picture, an optional
 * score and a country flag, while the winner label and spinning stripes are toggled separately
 * through Winner. Every Set overload ends in the string-score overload; the bool overload first
 * reads the shared MultiplayerResult from the PlayerProfile singleton and adds a retired or
 * disconnected suffix. Awake hides the winner parts and score panel, so they appear only after
 * Winner(true) or a non-null score.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMatchPreviewNode : MonoBehaviour
{
	public Text labelName;
	public Image imagePreview;
	public Text labelWinner;
	public RankStatus rankStatus;
	public Text labelCoins;
	public Text labelScore;
	public RectTransform panelScore;
	public Image imageCountry;
	public Button buttonAddFriend;
	public Text labelAddFriend;
	public Image imageWinnerStripes;

	public void Awake()
	{
		labelWinner.gameObject.SetActive (false);
		panelScore.gameObject.SetActive (false);
		imageWinnerStripes.gameObject.SetActive (false);
	}

	public void Set(string name, int rank, Sprite profileImage, string countryCode)
	{
		// A null score leaves the score panel as Awake or an earlier call left it.
		Set (name, rank, profileImage, countryCode, null);
	}

    public void Set(string name, int rank, Sprite profileImage, string countryCode, int score)
    {
        Set(name, rank, profileImage, countryCode, score.ToString ());
    }

    public void Set(string name, int rank, Sprite profileImage, string countryCode, string scoreText)
    {
		labelName.text = name;
		rankStatus.SetRank (rank);

		imagePreview.sprite = profileImage;

		// This only ever shows the panel, so a later null score keeps the previous text visible.
		if (scoreText != null) 
		{
			panelScore.gameObject.SetActive (true);
			labelScore.text = scoreText;
		}

        Sprite flag = GameEngineSingleton<PlayerProfile>.Instance.countryFlags.GetFlagForCountryCode(countryCode);
        // Without a flag the image is hidden rather than shown empty.
        if (flag == null)
        {
            imageCountry.gameObject.SetActive(false);
        }
        else
        {
            imageCountry.gameObject.SetActive(true);
            imageCountry.sprite = flag;
        }
	}

	public void Set(bool opponent, bool showGiveUps = true)
	{
		MultiplayerResult mr = GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult;

		if (opponent) 
		{
			string scoreText = mr.opponentScore.ToString();

			// For example, an opponent with 120 points who gave up shows "120 (retired)".
			if (showGiveUps && mr.reason == MultiplayerResult.Reason.GiveUpOpponent) {
				scoreText += " (retired)";
			}
			
			Set (mr.opponentName, mr.opponentRank, mr.opponentProfileImage, mr.opponentCountry, scoreText);
		} 
		else 
		{
			string scoreText = mr.score.ToString();

			if (showGiveUps) {
			
				// Disconnection is checked first, so it takes precedence over a local give-up.
				if (GameEngineSingleton<NetworkManager>.Instance.disconnectedInGame) { 
				
					scoreText += " (disconnected)";
				} 
				else if(mr.reason == MultiplayerResult.Reason.GiveUpLocal) {
				
					scoreText += " (retired)";
				}	
			}			

			Set(mr.name, mr.rank, mr.profileImage, mr.country, scoreText);
		}
	}

	public void Update()
	{
		if (imageWinnerStripes.isActiveAndEnabled) 
		{
			// Turns 15 degrees per second around Z, scaled by deltaTime so speed does not depend
			// on frame rate.
			imageWinnerStripes.transform.Rotate (new Vector3 (0, 0, 15 * Time.deltaTime));
		}
	}

	public void Winner(bool isWinner)
	{
		labelWinner.gameObject.SetActive (isWinner);		
		imageWinnerStripes.gameObject.SetActive(isWinner);
	}
}
