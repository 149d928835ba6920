/*
 * Navigation settings for a focusable element; setting an explicit up or down target also turns
 * off automatic navigation in that direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEngineFocusable : MonoBehaviour
{
	public bool upAuto = true;
	public bool downAuto = true;
	public Selectable selectOnUp;
	public Selectable selectOnDown;

	public void SetNavigationUp(Selectable selectable)
	{
		selectOnUp = selectable;
		upAuto = false;
	}

	public void SetNavigationDown(Selectable selectable)
	{
		selectOnDown = selectable;
		downAuto = false;
	}
}
