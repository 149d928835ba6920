/*
 * Holds the text label for a header row used with chat message entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessageHeader : MonoBehaviour
{
	public Text labelHeader;
}
