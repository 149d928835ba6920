/*
 * Opens the panel for one store taken from PlayerAccount. The message line is shown only when the
 * message is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
	public string storeID;
	public Text labelMessage;
	public GameEngineStore store;

	public void Show(string storeID_, string message)
	{
		storeID = storeID_;
		store = GameEngineSingleton<PlayerAccount>.Instance.GetStore(storeID);
		gameObject.SetActive(true);
		labelMessage.text = message ?? string.Empty;
		labelMessage.gameObject.SetActive(!string.IsNullOrEmpty(message));
	}
}
