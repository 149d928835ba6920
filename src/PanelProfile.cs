/*
 * Fills a profile panel from a PlayerAccountProfile and switches between a loading view with a
 * rotating spinner and the filled profile view. ShowLoading and ShowProfile toggle the two panels
 * so only one is active, and Update turns the spinner only while the loading panel is visible.
 * ShowProfile stores the profile in currentProfile, which OnShareClicked reads later. The avatar
 * is first set from the profile's sprite and may be replaced when the asynchronous URL fetch
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelProfile : MonoBehaviour
{
	public RectTransform panelProfile;
	public RectTransform panelLoading;
	
	public Image imageSpinner;
	public Text labelUserName;
	public Text labelPlayerAccountID;
	public Text labelWonGames;
    public Text labelWonCoins; 
    public Text labelLeague;
    public Text labelWonTournaments;
	public Text labelTouchToShare;
	public RankStatus rankStatus;
	public RectTransform xpBarFill;
    public RectTransform xpBarFrame;
    public Text labelXP;
	public Text labelCoins;
	public Image imageProfilePicture;
    public CountryFlags countryFlags;
    public Image imageCountry;
    /// <summary>
    /// Assigned by ShowProfile. OnShareClicked dereferences it, so a profile must be shown before
    /// the share button is used.
    /// </summary>
    public PlayerAccountProfile currentProfile;
	
	
	public void ShowProfile(PlayerAccountProfile profile)
	{
        currentProfile = profile;
        
		panelLoading.gameObject.SetActive(false);
		panelProfile.gameObject.SetActive(true);
		labelUserName.text = profile.userDisplayName;
		
		labelPlayerAccountID.text = @"ID: " + profile.userPlayerAccountID;

		imageProfilePicture.sprite = profile.userProfilePicture;
        RankInfo rankInfo = GameEngineSingleton<PlayerProfile>.Instance.rankDefinition.GetRankInfo(profile.xp); 
        rankStatus.SetRank(rankInfo);
        labelLeague.text = @"League: " + rankInfo.league.name;
        // The fill width is the frame width minus 4, scaled by xpRequiredForNextRankPercent. For
        // example, a 204-wide frame at 0.5 gives a 100-wide fill.
        xpBarFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float)((xpBarFrame.rect.width - 4) * rankInfo.xpRequiredForNextRankPercent));
        labelXP.text = @"" + rankInfo.xpRelativeToRank + " / " + rankInfo.xpRequiredForNextRank;
        if (profile.isLocalUser)
        {
    		labelCoins.gameObject.SetActive(true);
            // "N0" formats with group separators and no decimals; under an en-US culture, 12345
            // becomes "12,345".
            labelCoins.text = profile.coins.ToString(@"N0");
            // labelTouchToShare is optional in the scene, which is why every use is null-checked.
            if (labelTouchToShare != null)
            {
        		labelTouchToShare.gameObject.SetActive(true);
            }
        }
		else
		{
    		labelCoins.gameObject.SetActive(false);            
            if (labelTouchToShare != null)
            {
    		    labelTouchToShare.gameObject.SetActive(false);
            }
        }
        // This check runs after the local-user branch, so builds without touch support hide the
        // share hint even on the local user's profile.
        if (!GameEngine.buildConfiguration.touchSupported && labelTouchToShare != null)
        {
    		labelTouchToShare.gameObject.SetActive(false);
        }

        Sprite flagSprite = countryFlags.GetFlagForCountryCode(profile.userCountryCode);
        // When no flag sprite comes back, the image is hidden rather than left showing the
        // previous profile's flag.
        if (flagSprite == null)
        {
            imageCountry.gameObject.SetActive(false);
        }   
        else
        {
            imageCountry.gameObject.SetActive(true);
            imageCountry.sprite = flagSprite;
        }
        
        string statisticsText = string.Empty + profile.winsTotal + " of " + (profile.winsTotal + profile.losesTotal);
        int totalGames = profile.winsTotal + profile.losesTotal;
        // The percentage is skipped when no games were played, which avoids dividing by zero. With
        // 3 wins and 1 loss the label shows "3 of 4 (75%)". The int cast truncates, so 2 of 3
        // shows 66%.
        if (totalGames != 0)
        {
            int percentageWon = (int)(((float)profile.winsTotal / totalGames) * 100);
            statisticsText += @" (" + percentageWon + "%)";
        }
        
        labelWonGames.text = statisticsText;

        labelWonCoins.text = profile.wonCoinsTotal.ToString(@"N0");
        labelWonTournaments.text = @"" + profile.wonTournaments;
        
        // The callback can arrive after ShowProfile returns. A null result keeps the sprite that
        // was set from the profile above.
        PlayerAccount.GetAvatarFromURL(profile.userAccountInfo.TitleInfo.AvatarUrl, delegate(Sprite result)
        {
            if (result != null)
            {
                imageProfilePicture.sprite = result;
            }
        });
	}
	
	public void ShowLoading()
	{
		panelLoading.gameObject.SetActive(true);
		panelProfile.gameObject.SetActive(false);
	}
	
	public void Update()
	{
		// While the loading panel is active, the spinner turns -360 degrees per second around Z.
		if (panelLoading.gameObject.active)
		{
			imageSpinner.transform.Rotate(new Vector3(0f, 0f, -360f * Time.deltaTime));
		}
	}
	
	public void OnShareClicked()
	{
        // Sharing does nothing on builds without touch support or on another user's profile. Only
        // the local user's account ID is shared.
        if (!GameEngine.buildConfiguration.touchSupported)
        {
            return;
        }
        if (currentProfile.isLocalUser)
        {
            GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
            GameEngineSingleton<GameEngineSharing>.Instance.ShareText(@"My " + GameEngine.buildConfiguration.appName + " Profile ID", currentProfile.userPlayerAccountID);
        }
	}
}
