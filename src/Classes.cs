/*
 * Plain data types that carry the results and errors of PlayFab-backed player account calls:
 * login, leaderboards, friends, game history, rewards and purchases. The login result is the only
 * type with logic. It turns a PlayFabError into the game's own error type through the
 * PlayerAccount singleton, and it reports an invalid version when the wrapped PlayFab error code
 * is ConcurrentEditError.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System;

public class GameEnginePlayerAccountErrorExecuteCloudScript : GameEnginePlayerAccountError
{
}

public class GameEnginePlayerAccountExecuteCloudScriptResult
{

}

public class GameEnginePlayerAccountGrantItemResult
{

}

public class GameEnginePurchaseItemResult
{

}

public class GameEnginePlayerAccountErrorPurchase : GameEnginePlayerAccountError
{
	public bool insufficientFunds;
}

public class PlayerAccountRewards
{
    public string item;
    public string rewardText;
    public string rewardHeader;
    public string currency;
    public int value;
    public GameEngineItemDefinition itemDefinition;
}

public class GameEnginePlayerAccountGetCombinedLeadeboardResult
{
    /// <summary>
    /// Holds a PlayFab leaderboard page next to the player's neighbourhood page, so both views
    /// travel together.
    /// </summary>
    public PlayFab.ClientModels.GetLeaderboardResult Leaderboard;
    public PlayFab.ClientModels.GetLeaderboardAroundPlayerResult Player;
    public string Location;

}

public class GameEnginePlayerAccountGetHistoryGame
{
    public string Name;
    public string ID;
    public string Country;
    public string Avatar;
    public int Result;
    public int Score;
    public int ScoreOp;
}

public class GameEnginePlayerAccountGetHistoryResult
{
    public GameEnginePlayerAccountGetHistoryGame[] Games;
}



public class GameEnginePlayerAccountLeaderboardEntry
{
    public string playerID;
    public string userDisplayName;
    public int value;
    public int position;
    public string avatarURL;
    public int rank;
    public string countryCode;
}

public class GameEnginePlayerAccountLeaderboardResults
{
    public List<GameEnginePlayerAccountLeaderboardEntry> entries;
    public GameEnginePlayerAccountLeaderboardEntry playerEntry;
    /// <summary>
    /// Nullable, so results can carry no reset time.
    /// </summary>
    public DateTime? nextReset;
}

public class GameEnginePlayerAccountFriendsListEntry
{
    public string playerID;
    public string userDisplayName;
    public string facebookID;

}

public class GameEnginePlayerAccountFriendsListResults
{
    public List<GameEnginePlayerAccountFriendsListEntry> entries;
}

public class GameEnginePlayerAccountLoginResult
{
    public bool newPlayerAccount ;
    public GameEnginePlayerAccountError error;
    /// <summary>
    /// Converts through the PlayerAccount singleton's FormatError, so that singleton must be
    /// reachable when this runs.
    /// </summary>
    public GameEnginePlayerAccountLoginResult(PlayFabError error_)
    {
        error = GameEngineSingleton<PlayerAccount>.Instance.FormatError(error_);
    }

	/// <summary>
	/// Leaves error null, which IsInvalidVersion reads as false.
	/// </summary>
	public GameEnginePlayerAccountLoginResult()
	{
	}

    public bool IsInvalidVersion()
    {
		// The null checks run first, so a result without an error, or an error without a PlayFab
		// cause, returns false.
		if (error != null && error.playFabError != null && error.playFabError.Error == PlayFabErrorCode.ConcurrentEditError)
            return true;
        return false;
    }
}

public class GameEnginePlayerAccountAddZendatorIDResult {

}

public class GameEnginePlayerAccountLogOutResult {

}

public class GameEnginePlayerAccountSendRecoveryMailResult {

}
