/*
 * Builds the outcome of a multiplayer match from the end reason and both scores, plus display
 * details for both players. Local details come from the local network player. Any empty name or
 * country, missing image, or rank of zero or less is then filled from the account profile.
 * Opponent details come only from the opponent network player and stay unset when it is null.
 */
using UnityEngine;

public class MultiplayerResult
{
	public enum Reason
	{
		MatchEnd,
		GiveUpOpponent,
		GiveUpLocal,
		Simulate
	}

	public Reason reason;
	public bool win;
	public bool draw;
	public bool xpLoss;

	public string name;
	public int rank;
	public Sprite profileImage;
	public string country;
	public SecureInt score;

	public string opponentName;
	public string opponentPlayerID;
	public int opponentRank;
	public Sprite opponentProfileImage;
	public string opponentCountry;
	public string opponentAvatarURL;
	public SecureInt opponentScore;

	public MultiplayerResult(Reason reason, NetworkPlayer localPlayer, NetworkPlayer opponentPlayer, int score, int opponentScore)
	{
		this.reason = reason;
		this.score = new SecureInt { Value = score };
		this.opponentScore = new SecureInt { Value = opponentScore };

		// A give-up decides the result regardless of score. The opponent giving up is a win; the
		// local player giving up is a loss with xpLoss set and draw false. Otherwise the scores
		// decide: 5 to 3 is a win, and 3 to 3 is a draw but not a win.
		switch (reason)
		{
			case Reason.GiveUpOpponent:
				win = true;
				break;
			case Reason.GiveUpLocal:
				xpLoss = true;
				break;
			default:
				win = score > opponentScore;
				draw = score == opponentScore;
				break;
		}

		PlayerAccountProfile profile = GameEngineSingleton<PlayerAccount>.Instance.userProfile;
		if (localPlayer != null)
		{
			name = localPlayer.name;
			rank = localPlayer.rank;
			profileImage = localPlayer.profileImage;
			country = localPlayer.country;
		}
		if (profile != null)
		{
			if (string.IsNullOrEmpty(name))
			{
				name = profile.userDisplayName;
			}
			if (rank <= 0)
			{
				rank = profile.rank;
			}
			if (profileImage == null)
			{
				profileImage = profile.userProfilePicture;
			}
			if (string.IsNullOrEmpty(country))
			{
				country = profile.userCountryCode;
			}
		}

		if (opponentPlayer != null)
		{
			opponentName = opponentPlayer.name;
			opponentPlayerID = opponentPlayer.playFabId;
			opponentRank = opponentPlayer.rank;
			opponentProfileImage = opponentPlayer.profileImage;
			opponentCountry = opponentPlayer.country;
			opponentAvatarURL = opponentPlayer.avatarURL;
		}
	}
}
