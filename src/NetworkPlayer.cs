/*
 * Wraps a Photon player for one match: match flags, score, the spawned skater and profile data.
 * The constructor copies rank, country and avatar from the player's custom properties.
 */
using System;
using UnityEngine;

public class NetworkPlayer : GameEngineNetworkPlayer
{
	public bool isOpponent;
	public bool isReady;
	public bool instantiated;
	public bool skippedIntro;
	public bool hasTurn;
	public bool hasFinished;
	public bool leftGame;
	public bool timeOver;
	public SecureInt score = new SecureInt();
	public PlayerSkater playerSkater;
	public int rank;
	public string country;
	public string avatarURL;
	public Sprite profileImage;

	public NetworkPlayer(PhotonPlayer photonPlayer, bool isOpponent) : base(photonPlayer)
	{
		this.isOpponent = isOpponent;
		object rankProperty = photonPlayer.CustomProperties["Rank"];
		// A missing Rank key reads as null and gives rank 0; a value Convert cannot turn into an
		// int throws.
		rank = rankProperty != null ? Convert.ToInt32(rankProperty) : 0;
		country = photonPlayer.CustomProperties["Country"] as string;
		avatarURL = photonPlayer.CustomProperties["Avatar"] as string;
	}
}
