// Stand-in for the analytics service: records each call as text and logs it.
using System.Collections.Generic;
using UnityEngine;

public class GameEngineAnalytics : MonoBehaviour
{
	public List<string> events = new List<string>();
	public Dictionary<int, string> dimensions = new Dictionary<int, string>();

	void Record(string text)
	{
		events.Add(text);
		Debug.Log("Analytics: " + text);
	}

	public void SetCustomDimension(int index, string value)
	{
		dimensions[index] = value;
		Record("SetCustomDimension " + index + " " + value);
	}

	public void VirtualCurrencyChanged(int amount, string currency, string flowType, string itemType, string itemId)
	{
		Record("VirtualCurrencyChanged " + amount + " " + currency + " " + itemType + " " + itemId);
	}

	public void DesignEvent(string eventId)
	{
		Record("DesignEvent " + eventId);
	}
}
