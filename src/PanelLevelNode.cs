/*
 * Fills one level tile's name, fee and lock labels, once in Start and again whenever Refresh is
 * called after the fields change. An event's fee replaces the level's own fee, a fee of zero or
 * less reads FREE, and nothing changes while levelDefinition is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLevelNode : MonoBehaviour
{
	public GameModeDefinition gameMode;
	public EventDefinition eventDefinition;
	public LevelDefinition levelDefinition;
	public bool isLocked;
	public Text labelName;
	public Text labelFee;
	public Text labelLock;
	public GameObject panelLock;

	public void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (levelDefinition == null)
		{
			return;
		}
		int fee = eventDefinition != null ? eventDefinition.fee : levelDefinition.fee;
		labelName.text = levelDefinition.levelName;
		labelFee.text = fee > 0 ? fee.ToString("N0") : "FREE";
		panelLock.SetActive(isLocked);
		labelLock.text = isLocked ? "RANK " + levelDefinition.lockRankFreeRide : string.Empty;
	}
}
