/*
 * Tests entry fees and match settlement for events and free rides through PlayerAccount against
 * the fake PlayFab server. Start and Finish wrap the account calls so that every callback appends
 * its outcome to calls, and each test then asserts on that sequence and on the profile's coins,
 * XP, rank, win and loss totals, the item store and the achievements.
 */
using System.Collections.Generic;
using PlayFab;
using Xunit;

public class EventTests : Fixture
{
	/// <summary>
	/// The fee 60, prize 120, xpWin 500 and xpLose 20 are the numbers the assertions below are
	/// traced from.
	/// </summary>
	readonly EventDefinition duel = new EventDefinition { eventID = "duel", eventName = "Duel", fee = 60, prize = 120, xpWin = 500, xpLose = 20 };
	readonly List<string> calls = new List<string>();

	void Start(bool freeRide)
	{
		if (freeRide)
		{
			Account.StartFreeRide(new LevelDefinition { levelName = "Harbour", fee = duel.fee }, () => calls.Add("ready"), () => calls.Add("insufficient"), () => calls.Add("error"));
		}
		else
		{
			Account.StartEvent(duel, new NetworkPlayer(PhotonNetwork.player, true), EventReason.RandomMatch, () => calls.Add("ready"), () => calls.Add("insufficient"), () => calls.Add("error"));
		}
	}

	void Finish(MultiplayerResult.Reason reason, int score, int opponentScore)
	{
		Account.FinishedEvent(duel, new MultiplayerResult(reason, null, null, score, opponentScore), () => calls.Add("finished"), () => calls.Add("error"));
	}

	[Fact]
	public void EventTakesTheFeeAndAWinPaysThePrizeAndRanksUp()
	{
		LoadMenu();
		// With 100 coins, Prepare reports ready without charging; the first Start takes 60 leaving
		// 40, and the second finds 40 below 60 and reports insufficient with no charge.
		PlayFabServer.SetCurrency(Account.userProfile.userPlayerAccountID, "CN", 100);
		GameEngineStore store = Account.GetStore("Items");

		Account.PrepareStartEvent(duel, true, () => calls.Add("ready"), () => calls.Add("insufficient"), () => calls.Add("error"));
		Assert.Equal(100, Account.userProfile.coins);
		Start(false);
		Assert.Equal(40, Account.userProfile.coins);
		Assert.Contains("VirtualCurrencyChanged -60 CN Event Duel", GameEngineSingleton<GameEngineAnalytics>.Instance.events);
		Start(false);
		Assert.Equal(40, Account.userProfile.coins);

		// A 5000 to 3000 win pays the 120 prize, 40 + 120 = 160, and the 500 XP is expected to
		// reach rank 4.
		Finish(MultiplayerResult.Reason.MatchEnd, 5000, 3000);
		Assert.Equal(new[] { "ready", "ready", "insufficient", "finished" }, calls);
		Assert.Equal(160, Account.userProfile.coins);
		Assert.Equal(500, Account.userProfile.xp);
		Assert.Equal(4, Account.userProfile.rank);
		Assert.Equal(1, Account.userProfile.winsTotal);
		// The item store is expected to be a new instance after this win, while the next test,
		// with no rank change, gets the same one back.
		Assert.NotSame(store, Account.GetStore("Items"));
		Assert.Contains(2, GameEngineSingleton<GameEngineGameCenter>.Instance.unlockedAchievements);
	}

	[Fact]
	public void DrawRefundsLossPaysNothingGiveUpSendsNoXpAndFailuresReportErrors()
	{
		LoadMenu();
		GameEngineStore store = Account.GetStore("Items");

		Finish(MultiplayerResult.Reason.MatchEnd, 3000, 3000);
		// The starting balance here is 560; a draw adds xpLose 20, leaves coins unchanged and
		// counts neither a win nor a loss.
		Assert.Equal(new[] { 20, 560, 0, 0 }, new[] { Account.userProfile.xp, Account.userProfile.coins, Account.userProfile.winsTotal, Account.userProfile.losesTotal });
		// A 1000 to 3000 loss adds another 20 XP, giving 40, pays nothing and counts one loss.
		Finish(MultiplayerResult.Reason.MatchEnd, 1000, 3000);
		Assert.Equal(new[] { 40, 560, 1 }, new[] { Account.userProfile.xp, Account.userProfile.coins, Account.userProfile.losesTotal });
		Assert.Same(store, Account.GetStore("Items"));
		// Server XP is set to 90 and Login re-reads it; giving up then keeps XP at 90 even though
		// the local score is higher, and counts a second loss.
		PlayFabServer.SetStatistic(Account.userProfile.userPlayerAccountID, "XP", 90);
		Account.Login();
		store = Account.GetStore("Items");
		Finish(MultiplayerResult.Reason.GiveUpLocal, 3000, 1000);
		Assert.Equal(new[] { 90, 560, 2 }, new[] { Account.userProfile.xp, Account.userProfile.coins, Account.userProfile.losesTotal });
		Assert.Same(store, Account.GetStore("Items"));
		Assert.Equal(new[] { 1 }, GameEngineSingleton<GameEngineGameCenter>.Instance.unlockedAchievements);

		// Both failing calls must report error, after the three finished callbacks from earlier,
		// and leave the 560 coins untouched.
		PlayFabServer.failNextCall = true;
		Start(true);
		PlayFabServer.failNextCall = true;
		Finish(MultiplayerResult.Reason.MatchEnd, 1, 0);
		Assert.Equal(new[] { "finished", "finished", "finished", "error", "error" }, calls);
		Assert.Equal(560, Account.userProfile.coins);
	}
}
