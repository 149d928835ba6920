/*
 * Checks that the Items singleton registers every definition the player profile lists and tracks
 * min and max values for trick, character and skateboard stats. A profile with custom definitions
 * is created and kept across scene loads before LoadMenu, so the menu's startup reads it. The stat
 * ranges must be rebuilt on a later login, and a chat's saved last-used time must be restored from
 * storage.
 */
using System;
using UnityEngine;
using Xunit;

public class ItemsTests : Fixture
{
	[Fact]
	public void ItemsRegisterDefinitionsAndStatRangesAndRebuildThemFromTheCatalog()
	{
		PlayerProfile profile = UnityHost.Create<PlayerProfile>("PlayerProfile", p =>
		{
			Scenes.FillPlayerProfile(p);
			p.trickDefinitions.Add(new TrickDefinition { itemID = "ollie", pointsPerSecond = 5 });
			p.trickDefinitions.Add(new TrickDefinition { itemID = "kickflip", pointsPerSecond = 3, shownPointsPerSecond = 8 });
			p.characterDefinitions.Add(new CharacterDefinition { itemID = "punk", factorAcceleration = 0.8f, factorOllieJumpHeight = 1.3f });
			p.characterDefinitions.Add(new CharacterDefinition { itemID = "pro", factorAcceleration = 1.2f, factorOllieJumpHeight = 0.9f });
			p.skateboardDefinitions.Add(new SkateboardDefinition { itemID = "flame", factorMaxSpeed = 1.5f, factorRotationGround = 0.7f, factorRotationAir = 1.1f });
			p.skateboardDefinitions.Add(new SkateboardDefinition { itemID = "plain" });
		});
		// Without DontDestroyOnLoad the custom profile would be destroyed when the menu scene
		// loads.
		UnityEngine.Object.DontDestroyOnLoad(profile.gameObject);
		Chat hello = profile.chatDefinitions[0];
		DateTime used = new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc);
		hello.lastUsed = used;
		hello.Save();
		// The saved time is cleared from memory so the later check can only pass if startup
		// reloads it from storage.
		hello.lastUsed = DateTime.MinValue;
		LoadMenu();
		Items items = GameEngineSingleton<Items>.Instance;

		foreach (string itemID in new[] { "FreeCoinsVideo", "GameModeFreeRide", "ollie", "pro", "flame", "ChatPackTaunts" })
		{
			Assert.Equal(itemID, items.GetItem(itemID).itemID);
		}
		Assert.Equal(used, hello.lastUsed);
		// Points per second range from 5 to 8: the kickflip's shown value of 8 counts in place of
		// its base 3, so the lower bound comes from the ollie.
		Assert.Equal(new[] { 5f, 8f, 0.8f, 1.2f, 0.9f, 1.3f }, new[] { items.minPointsPerSecond, items.maxPointsPerSecond, items.minAcceleration, items.maxAcceleration, items.minOllieHeight, items.maxOllieHeight });
		// Expected speed and rotation bounds include 1, which matches the plain board that sets no
		// factors.
		Assert.Equal(new[] { 1f, 1.5f, 0.7f, 1f, 1f, 1.1f }, new[] { items.minMaxSpeed, items.maxMaxSpeed, items.minRotationGround, items.maxRotationGround, items.minRotationAir, items.maxRotationAir });

		profile.trickDefinitions.Add(new TrickDefinition { itemID = "heelflip", pointsPerSecond = 12 });
		// A trick added after startup only enters the ranges when login rebuilds them from the
		// catalog, which raises the maximum to 12.
		Account.Login();
		Assert.Equal(12f, items.maxPointsPerSecond);
	}
}
