// Stand-in for Unity's UI system (UnityEngine.UI and UIBehaviour): texts, images, buttons, scroll views, layouts; no engine is available here.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public float fillAmount { get; set; } = 1f;
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }

		public Color disabledColor { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) };

		public virtual bool IsInteractable()
		{
			if (!interactable)
				return false;
			for (Transform t = transform; t is not null; t = t.parentValue)
				foreach (Component c in t.gameObject.components)
					if (c is CanvasGroup g && g.enabled && !g.interactable)
						return false;
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : UIBehaviour
	{
		RectTransform contentValue;

		public RectTransform content
		{
			get
			{
				// Unity returns null for an unassigned content; this stub instead creates and
				// caches a child named Content.
				if (contentValue == null)
				{
					GameObject go = new GameObject("Content");
					go.transform.SetParent(transform, false);
					contentValue = (RectTransform)go.transform;
				}
				return contentValue;
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; } = new RectOffset(0, 0, 0, 0);
	}

	public class VerticalLayoutGroup : LayoutGroup
	{
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// Empty here, so no layout is ever computed, unlike Unity, which rebuilds the layout at
		/// once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
