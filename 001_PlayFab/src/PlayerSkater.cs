using UnityEngine;

public class PlayerSkater : MonoBehaviour
{
	public Skateboard skateboard;
	public Skater skater;
	public bool hasTurn;

	public void ChangeTurn()
	{
		SetTurn(!hasTurn);
	}

	public void SetTurn(bool hasTurn)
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
