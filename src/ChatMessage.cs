/*
 * Shows a chat line and covers it with a lock panel while its pack is not unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessage : MonoBehaviour
{
	public Text labelText;
	public GameObject panelLocked;
	public Chat chat;

	public void SetChat(Chat chat_)
	{
		chat = chat_;
		labelText.text = chat.text;
		panelLocked.SetActive(!chat.itemPackDefinition.unlocked);
	}
}
