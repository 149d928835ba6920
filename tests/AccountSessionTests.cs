/*
 * Checks login against the fake PlayFab server: title data setting session length, Photon region
 * and protocol, the analytics dimensions and header name, and how failed logins are reported. Each
 * test seeds server state, calls LoadMenu, after which the account is expected to be logged in,
 * and asserts on the PlayerAccount singleton.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PlayFab;
using UnityEngine;
using Xunit;

public class AccountSessionTests : Fixture
{
	[Fact]
	public void GuestLoginAppliesTitleDataAndAnalytics()
	{
		// The protocol entry is keyed by this build's app name, so Tcp is expected; ReLoginTimeout
		// 600 and region eu feed the other asserts.
		PlayFabServer.titleData["Network"] = "{\"ReLoginTimeout\":600,\"PhotonCloudRegionCode\":\"eu\",\"PhotonProtocol\":[{\"App\":\"" + GameEngine.buildConfiguration.appName + "\",\"Value\":\"Tcp\"}]}";
		MenuManagerMainScene menuManager = LoadMenu();

		Assert.True(Account.IsUserLoggedIn());
		Assert.Equal(600, Account.loginSessionDurationInSeconds);
		Assert.Equal(CloudRegionCode.eu, GameEngineSingleton<NetworkManager>.Instance.connectRegionCode);
		Assert.Equal(ConnectionProtocol.Tcp, GameEngineSingleton<NetworkManager>.Instance.connectProtocol);
		Assert.Equal("Guest", GameEngineSingleton<GameEngineAnalytics>.Instance.dimensions[1]);
		Assert.Equal("Rookie", GameEngineSingleton<GameEngineAnalytics>.Instance.dimensions[2]);
		Assert.Equal(Account.userProfile.userDisplayName, menuManager.menuMain.menuHeader.labelUserName.text);

		Assert.False(Account.IsReLoginRequired(false));
		// One step of 601 seconds moves the clock one second past the 600-second timeout, so a
		// re-login becomes required.
		UnityHost.Step(601f);
		Assert.True(Account.IsReLoginRequired(false));
	}

	[Fact]
	public void ProtocolFallsBackToUdpWithoutAnEntryForThisApp()
	{
		// The only protocol entry names another app, so the protocol must stay at Udp.
		PlayFabServer.titleData["Network"] = "{\"ReLoginTimeout\":600,\"PhotonCloudRegionCode\":\"eu\",\"PhotonProtocol\":[{\"App\":\"OtherApp\",\"Value\":\"Tcp\"}]}";
		LoadMenu();

		Assert.Equal(ConnectionProtocol.Udp, GameEngineSingleton<NetworkManager>.Instance.connectProtocol);
	}

	[Fact]
	public void OnlyConcurrentEditErrorIsAnInvalidVersion()
	{
		LoadMenu();

		// Only ConcurrentEditError counts as an invalid version; another error code or a result
		// with no error does not.
		Assert.True(new GameEnginePlayerAccountLoginResult(new PlayFabError { Error = PlayFabErrorCode.ConcurrentEditError }).IsInvalidVersion());
		Assert.False(new GameEnginePlayerAccountLoginResult(new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable }).IsInvalidVersion());
		Assert.False(new GameEnginePlayerAccountLoginResult().IsInvalidVersion());
	}

	[Fact]
	public void FailedLoginsReportTheFormattedError()
	{
		LoadMenu();
		List<GameEnginePlayerAccountLoginResult> results = new List<GameEnginePlayerAccountLoginResult>();
		GameEngineFacebook.hostAccessToken = "facebook-token-grindmaster";
		// The first login is set to fail with the service-unavailable message; the second, sent
		// with the older version 0.9, must come back as an invalid version, and the account stays
		// a guest throughout.
		PlayFabServer.failNextCall = true;
		Account.LoginFacebook(results.Add);
		Application.version = "0.9";
		Account.LoginFacebook(results.Add);

		Assert.Equal("The service is currently unavailable", results[0].error.errorMessage);
		Assert.False(results[0].IsInvalidVersion());
		Assert.True(results[1].IsInvalidVersion());
		Assert.True(Account.IsGuest());
	}
}
