/*
 * Tests two result widgets on their own. A history row turns an outcome code and two scores into a
 * label, score text and background colour, then loads an avatar from a file URI. A preview node
 * fills one player's side from the shared PlayerProfile result and the NetworkManager flags.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ResultViewTests : Fixture
{
	/// <summary>
	/// Builds a one-pixel sprite with a centred pivot, so sprite fields can be compared by
	/// reference with Assert.Same without loading assets.
	/// </summary>
	static Sprite Blank()
	{
		return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
	}

	[Fact]
	public void HistoryEntryLabelsEachResultAndLoadsTheAvatar()
	{
		// The avatar is read back from this temporary file, and the width check at the end shows
		// the bytes were parsed rather than left at a default.
		string path = Path.Combine(Path.GetTempPath(), "avatar-history.png");
		File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32 });
		// The colours are set in the creation callback so they exist before SetResult picks one.
		HistoryEntry entry = UnityHost.Create<HistoryEntry>("HistoryEntry", e =>
		{
			e.colorWin = Color.green;
			e.colorLose = Color.red;
			e.colorDraw = Color.grey;
		});

		// The asserts show the mapping: 2 gives WIN and green, 1 gives DRAW and grey, 0 gives LOSE
		// and red. Scores are printed as "first : second", so 5000 and 3000 become "5000 : 3000".
		entry.SetResult(2, 5000, 3000);
		Assert.Equal("WIN", entry.textResult.text);
		Assert.Equal("5000 : 3000", entry.labelScore.text);
		Assert.True(entry.imageBackground.color == Color.green);
		entry.SetResult(1, 3000, 3000);
		Assert.Equal("DRAW", entry.textResult.text);
		Assert.True(entry.imageBackground.color == Color.grey);
		entry.SetResult(0, 1000, 3000);
		Assert.Equal("LOSE", entry.textResult.text);
		Assert.True(entry.imageBackground.color == Color.red);

		// AbsoluteUri turns the temp path into a file URI, which is the form UpdateProfile is
		// given to load.
		entry.avatarURL = new System.Uri(path).AbsoluteUri;
		entry.UpdateProfile();
		Assert.Equal(64, entry.imageProfile.sprite.texture.width);
	}

	[Fact]
	public void PreviewNodeShowsBothPlayersWithGiveUpNotesAndTurningStripes()
	{
		LoadMenu();
		PlayerProfile profile = GameEngineSingleton<PlayerProfile>.Instance;
		// Rank 5 is expected to show the sprite of leagues[1], which the Assert.Same below checks
		// by reference.
		profile.rankDefinition.leagues[1].sprite = Blank();
		profile.multiplayerResult = new MultiplayerResult(MultiplayerResult.Reason.GiveUpOpponent, null, null, 5000, 3000);
		profile.multiplayerResult.opponentName = "RailQueen";
		profile.multiplayerResult.opponentRank = 5;
		profile.multiplayerResult.opponentCountry = "DE";
		profile.multiplayerResult.opponentProfileImage = Blank();
		PlayerMatchPreviewNode local = UnityHost.Create<PlayerMatchPreviewNode>("Local");
		PlayerMatchPreviewNode opponent = UnityHost.Create<PlayerMatchPreviewNode>("Opponent");
		// The score panel stays hidden until Set fills the node.
		Assert.False(opponent.panelScore.gameObject.activeSelf);

		// Set(true) reads the opponent fields of the result, and Set(false) reads the local
		// account. Under GiveUpOpponent only the opponent's 3000 gets the "(retired)" suffix.
		opponent.Set(true);
		local.Set(false);
		Assert.Equal("RailQueen", opponent.labelName.text);
		Assert.Equal("5", opponent.rankStatus.labelRank.text);
		Assert.Same(profile.rankDefinition.leagues[1].sprite, opponent.rankStatus.imageLeague.sprite);
		Assert.Equal("3000 (retired)", opponent.labelScore.text);
		Assert.True(opponent.panelScore.gameObject.activeSelf);
		Assert.Equal("DE", opponent.imageCountry.sprite.name);
		Assert.Same(profile.multiplayerResult.opponentProfileImage, opponent.imagePreview.sprite);
		Assert.Equal(Account.userProfile.userDisplayName, local.labelName.text);
		Assert.Equal("5000", local.labelScore.text);
		Assert.False(local.imageCountry.gameObject.activeSelf);

		profile.multiplayerResult.reason = MultiplayerResult.Reason.GiveUpLocal;
		local.Set(false);
		Assert.Equal("5000 (retired)", local.labelScore.text);
		// For a local give-up, disconnectedInGame swaps "(retired)" for "(disconnected)". A false
		// second argument drops the suffix altogether.
		GameEngineSingleton<NetworkManager>.Instance.disconnectedInGame = true;
		local.Set(false);
		Assert.Equal("5000 (disconnected)", local.labelScore.text);
		local.Set(false, false);
		Assert.Equal("5000", local.labelScore.text);

		local.Winner(true);
		opponent.Winner(false);
		// Two half-second steps: the winner's stripes turn to 15 degrees, while the loser's stay
		// hidden at 0.
		UnityHost.Steps(2, 0.5f);
		Assert.True(local.labelWinner.gameObject.activeSelf);
		Assert.Equal(15f, local.imageWinnerStripes.transform.localEulerAngles.z, 2);
		Assert.False(opponent.imageWinnerStripes.gameObject.activeSelf);
		Assert.Equal(0f, opponent.imageWinnerStripes.transform.localEulerAngles.z, 2);
	}
}
