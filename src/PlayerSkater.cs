/*
 * Links a spawned skater to its NetworkPlayer and keeps the turn flag in step. Start looks up the
 * owning player by the PhotonView owner id, stores itself there and tells the game synchronizer it
 * was instantiated. SetTurn sends OnSetTurn as a buffered RPC to everyone, and OnSetTurn copies
 * the flag to whichever player owns this skater.
 */
using UnityEngine;

public class PlayerSkater : MonoBehaviour
{
	public Skateboard skateboard;
	public Skater skater;
	public bool hasTurn;

	public void Start()
	{
		PhotonView view = GetComponent<PhotonView>();
		NetworkPlayer player = view != null ? GameEngineSingleton<NetworkManager>.Instance.GetPlayer(view.ownerId) : null;
		if (player != null)
		{
			player.playerSkater = this;
			Global.global.gameSynchronizer.OnPlayerInstantiated(view.ownerId);
		}
	}

	public void ChangeTurn()
	{
		// ChangeTurn flips the flag locally only; no RPC is sent.
		OnSetTurn(!hasTurn);
	}

	public void SetTurn(bool hasTurn)
	{
		GetComponent<PhotonView>().RPC("OnSetTurn", PhotonTargets.AllBuffered, hasTurn);
	}

	[PunRPC]
	public void OnSetTurn(bool hasTurn)
	{
		this.hasTurn = hasTurn;
		NetworkManager networkManager = GameEngineSingleton<NetworkManager>.Instance;
		if (networkManager.localPlayer != null && networkManager.localPlayer.playerSkater == this)
		{
			networkManager.localPlayer.hasTurn = hasTurn;
		}
		if (networkManager.opponentPlayer != null && networkManager.opponentPlayer.playerSkater == this)
		{
			networkManager.opponentPlayer.hasTurn = hasTurn;
		}
	}
}
