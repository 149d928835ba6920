// Stand-in for PUN classic's PhotonView: view id, owner and RPCs through the in-process Photon cloud.
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	private int id;

	public int viewID
	{
		get { return id; }
		set
		{
			id = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
		}
	}

	public int ownerId { get; private set; }

	public bool isMine
	{
		get
		{
			bool ownerActive = ownerId != 0 && PhotonNetwork.room != null && PhotonNetwork.room.players.Exists(p => p.ID == ownerId);
			return ownerId == PhotonNetwork.player.ID || (!ownerActive && PhotonNetwork.player.IsMasterClient);
		}
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	internal static PhotonView Find(int viewID)
	{
		foreach (UnityEngine.MonoBehaviour behaviour in UnityHost.Behaviours())
		{
			PhotonView view = behaviour as PhotonView;
			if (view != null && view.viewID == viewID)
			{
				return view;
			}
		}
		return null;
	}
}
