/*
 * Registers every item, game mode, trick, character, skateboard and chat pack definition from the
 * player profile with the base item collection when the component wakes, and loads every chat of
 * each chat pack. It also keeps the lowest and highest value of several stat factors across those
 * definitions, so other code can place any one definition within the range of all of them.
 * RebuildMinMax recomputes these ranges from the profile lists and is the last step of Awake;
 * being public, it can be run again later without registering anything a second time.
 */
using UnityEngine;

public class Items : GameEngineItems<Items>
{
	/// <summary>
	/// Hidden from the Inspector; these bounds are computed at runtime, so any value set in the
	/// editor is overwritten in Awake.
	/// </summary>
	[HideInInspector] public float minAcceleration = 0;
	[HideInInspector] public float maxAcceleration = 0;
	[HideInInspector] public float minOllieHeight = 0;
	[HideInInspector] public float maxOllieHeight = 0;
	[HideInInspector] public float minMaxSpeed = 0;
	[HideInInspector] public float maxMaxSpeed = 0;
	[HideInInspector] public float minRotationGround = 0;
	[HideInInspector] public float maxRotationGround = 0;
	[HideInInspector] public float minRotationAir = 0;
	[HideInInspector] public float maxRotationAir = 0;
	[HideInInspector] public float minPointsPerSecond = 0;
	[HideInInspector] public float maxPointsPerSecond = 0;
	public int dummy;
	
	public override void Awake()
	{
		base.Awake();
		
		// Add definitions to dictionary
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.itemDefinitions) AddItem(definition);
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.gameModeDefinitions) AddItem(definition);
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.trickDefinitions)
		{
			// A trick whose shownPointsPerSecond is 0 falls back to its pointsPerSecond, so 0
			// means unset; for example shown 0 and actual 12 counts as 12 in the range.
			var shownPointsPerSecond = (definition.shownPointsPerSecond == 0) ? definition.pointsPerSecond : definition.shownPointsPerSecond;
			minPointsPerSecond = Mathf.Min(minPointsPerSecond, shownPointsPerSecond);
			maxPointsPerSecond = Mathf.Max(maxPointsPerSecond, shownPointsPerSecond);
			AddItem(definition);
		}
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.characterDefinitions) {
			minAcceleration = Mathf.Min(minAcceleration, definition.factorAcceleration);
			maxAcceleration = Mathf.Max(maxAcceleration, definition.factorAcceleration);
			minOllieHeight = Mathf.Min(minOllieHeight, definition.factorOllieJumpHeight);
			maxOllieHeight = Mathf.Max(maxOllieHeight, definition.factorOllieJumpHeight);
			AddItem(definition);
		}
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.skateboardDefinitions) {
			minMaxSpeed = Mathf.Min(minMaxSpeed, definition.factorMaxSpeed);
			maxMaxSpeed = Mathf.Max(maxMaxSpeed, definition.factorMaxSpeed);
			minRotationGround = Mathf.Min(minRotationGround, definition.factorRotationGround);
			maxRotationGround = Mathf.Max(maxRotationGround, definition.factorRotationGround);
			minRotationAir = Mathf.Min(minRotationAir, definition.factorRotationAir);
			maxRotationAir = Mathf.Max(maxRotationAir, definition.factorRotationAir);
			AddItem(definition);
		}
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.chatPackDefinitions) {
			AddItem(definition);
			
			// Load audio and text files of this chat pack
			foreach(var chat in definition.chats) chat.Load();
		}
		
		// Rebuild min/max factors from trick, character and skateboard stats
		RebuildMinMax();
	}
	
	/// <summary>
	/// Recomputes every min/max pair from the profile's trick, character and skateboard lists. Mins
	/// start at 9999 and maxes at 0, so the first value seen replaces the min, e.g. factors 0.8,
	/// 1.2 and 1.0 give min 0.8 and max 1.2. An empty list leaves its pair at 9999 and 0, and only
	/// values between 0 and 9999 can move both bounds.
	/// </summary>
	public void RebuildMinMax()
	{
		minAcceleration = minOllieHeight = minMaxSpeed = minRotationAir = minRotationGround = minPointsPerSecond = 9999f;
		maxAcceleration = maxOllieHeight = maxMaxSpeed = maxRotationAir = maxRotationGround = maxPointsPerSecond = 0f;
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.trickDefinitions)
		{
			var shownPointsPerSecond = (definition.shownPointsPerSecond == 0) ? definition.pointsPerSecond : definition.shownPointsPerSecond;
			minPointsPerSecond = Mathf.Min(minPointsPerSecond, shownPointsPerSecond);
			maxPointsPerSecond = Mathf.Max(maxPointsPerSecond, shownPointsPerSecond);
		}
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.characterDefinitions) {
			minAcceleration = Mathf.Min(minAcceleration, definition.factorAcceleration);
			maxAcceleration = Mathf.Max(maxAcceleration, definition.factorAcceleration);
			minOllieHeight = Mathf.Min(minOllieHeight, definition.factorOllieJumpHeight);
			maxOllieHeight = Mathf.Max(maxOllieHeight, definition.factorOllieJumpHeight);
		}
		foreach(var definition in GameEngineSingleton<PlayerProfile>.Instance.skateboardDefinitions) {
			minMaxSpeed = Mathf.Min(minMaxSpeed, definition.factorMaxSpeed);
			maxMaxSpeed = Mathf.Max(maxMaxSpeed, definition.factorMaxSpeed);
			minRotationGround = Mathf.Min(minRotationGround, definition.factorRotationGround);
			maxRotationGround = Mathf.Max(maxRotationGround, definition.factorRotationGround);
			minRotationAir = Mathf.Min(minRotationAir, definition.factorRotationAir);
			maxRotationAir = Mathf.Max(maxRotationAir, definition.factorRotationAir);
		}
	}
}
