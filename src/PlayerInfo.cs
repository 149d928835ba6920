/*
 * Holds references to one player's name, score, time and chat UI, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
	public Text labelName;
	public Text labelScore;
	public Text labelTime;
	public Image imageScore;
	public Image connectIssue;
	public Color teamColor;
	public SpeechBubble speechBubble;
}
