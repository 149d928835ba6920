/*
 * Shows a reward item's name and sprite, then destroys its own GameObject after duration seconds.
 * rewardItem must be set before Show is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBubble : MonoBehaviour
{
	public GameEngineItemDefinition rewardItem;
	public Text labelText;
	public Image imageItem;
	public float duration = 3f;

	public void Show()
	{
		labelText.text = rewardItem.itemName;
		imageItem.sprite = rewardItem.itemSprite;
		Invoke("Hide", duration);
	}

	public void Hide()
	{
		Destroy(gameObject);
	}
}
