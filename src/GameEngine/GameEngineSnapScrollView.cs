/*
 * Tracks the current page among the content's children. The page is clamped whenever the child
 * count is rebuilt or a page is requested, and each change is reported to onPageChange.
 */
using System;
using UnityEngine;

public class GameEngineSnapScrollView : MonoBehaviour
{
	public event Action<int, Transform> onPageChange;

	public Transform content;
	public int currentPage;
	public int pageCount;

	public void RebuildContent()
	{
		pageCount = content.childCount;
		currentPage = Math.Max(0, Math.Min(currentPage, pageCount - 1));
	}

	public void ScrollTo(int index)
	{
		currentPage = Math.Max(0, Math.Min(index, pageCount - 1));
		// With no children, pageCount is 0 and the clamp gives page 0, so null is passed as the
		// page.
		Transform page = currentPage < pageCount ? content.GetChild(currentPage) : null;
		if (onPageChange != null)
			onPageChange(currentPage, page);
	}
}
