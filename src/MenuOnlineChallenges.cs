/// <summary>
/// Matchmaking menu that listens to NetworkManager only while open. It starts a MatchMaker for the
/// given challenge request, or for random matching when there is none, and retries through Iterate
/// whenever a random join fails. It loads the first level's scene once a two-player room forms,
/// either on joining a room or when an opponent arrives.
/// </summary>
public class MenuOnlineChallenges : Menu
{
	public GameEngineChallengeRequest challengeRequest;
	public MatchMaker matchMaker;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		GameEngineSingleton<NetworkManager>.Instance.AddListener(this);
		matchMaker = new MatchMaker(challengeRequest);
		if (challengeRequest != null)
		{
			matchMaker.Challenge();
		}
		else
		{
			matchMaker.Start();
		}
	}

	public override void OnMenuClose()
	{
		base.OnMenuClose();
		GameEngineSingleton<NetworkManager>.Instance.RemoveListener(this);
	}

	public override void OnNetworkRoomJoinRandomFailed(int errorCode)
	{
		if (matchMaker != null)
		{
			matchMaker.Iterate();
		}
	}

	public override void OnNetworkRoomJoined()
	{
		if (GameEngineSingleton<NetworkManager>.Instance.IsMultiPlayer())
		{
			StartGame();
		}
	}

	public override void OnNetworkPlayerJoined(NetworkPlayer player)
	{
		StartGame();
	}

	void StartGame()
	{
		((MenuManagerMainScene)manager).StartGame(this, GameEngineSingleton<PlayerProfile>.Instance.levelDefinitions[0].sceneName);
	}
}
