/*
 * Value type grouping a UI element's position, anchors, pivot, text color and background color.
 */
using UnityEngine;
using UnityEngine.UI;

public struct ButtonDefinition
{
    public Vector2 position;
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 pivot;
    public Color colorText;
    public Color colorBackground;
}
