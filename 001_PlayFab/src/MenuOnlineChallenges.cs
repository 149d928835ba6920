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
}
