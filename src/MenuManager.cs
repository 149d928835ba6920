/*
 * Keeps a stack of open menus, with the top one current, plus a history of base menus to return
 * to. ShowMenu closes the whole stack and opens one menu as the new base, optionally recording the
 * old base in history. PushMenu layers a menu over the current one. BackMenu pops an overlay or,
 * at the base, returns to the latest history entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	readonly List<Menu> stack = new List<Menu>();
	readonly List<Menu> history = new List<Menu>();

	public Menu CurrentMenu
	{
		get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
	}

	public virtual void Start()
	{
		foreach (Menu menu in FindObjectsOfType<Menu>())
		{
			if (!menu.IsOpen)
			{
				menu.gameObject.SetActive(false);
			}
		}
	}

	public void ShowMenu(Menu menu, Action onOpen = null, Action onOpened = null, Action onClose = null, Action onClosed = null)
	{
		Show(menu, true, onOpen, onOpened, onClose, onClosed);
	}

	public void ShowMenu(Menu menu, bool remember)
	{
		Show(menu, remember, null, null, null, null);
	}

	public void PushMenu(Menu menu, Action onOpen = null, Action onOpened = null, Action onClose = null, Action onClosed = null)
	{
		// A null menu, or one already on the stack, is ignored.
		if (menu == null || stack.Contains(menu))
		{
			return;
		}
		stack.Add(menu);
		menu.Open(this, onOpen, onOpened, onClose, onClosed);
	}

	public void PopMenu(bool immediate)
	{
		if (stack.Count == 0)
		{
			return;
		}
		Menu top = stack[stack.Count - 1];
		stack.RemoveAt(stack.Count - 1);
		top.Close();
	}

	public void BackMenu()
	{
		// With only a base menu and an empty history, the base is popped and nothing is left open.
		if (stack.Count > 1 || history.Count == 0)
		{
			PopMenu(false);
		}
		else if (history.Count > 0)
		{
			// Reopening a history entry trims history from that entry onward, inside Show.
			Show(history[history.Count - 1], false, null, null, null, null);
		}
	}

	void Show(Menu menu, bool remember, Action onOpen, Action onOpened, Action onClose, Action onClosed)
	{
		// Only the base (bottom) menu can be recorded in history; overlays never are.
		Menu previous = stack.Count > 0 ? stack[0] : null;
		List<Menu> closing = new List<Menu>(stack);
		stack.Clear();
		// Closes from the top of the stack down.
		for (int i = closing.Count - 1; i >= 0; i--)
		{
			closing[i].Close();
		}
		int index = history.IndexOf(menu);
		if (index >= 0)
		{
			// Showing a menu that is already in history truncates the history at it. For example,
			// history [A, B, C] followed by showing B leaves [A].
			history.RemoveRange(index, history.Count - index);
		}
		else if (remember && previous != null && previous != menu)
		{
			history.Add(previous);
		}
		// A null menu just closes everything, as StartGame does before loading a scene.
		if (menu != null)
		{
			stack.Add(menu);
			menu.Open(this, onOpen, onOpened, onClose, onClosed);
		}
	}
}
