using System;
using UnityEngine;

// One UI element that CheckAmazon moves on Amazon builds: each flag applies its new value.
[Serializable]
public class UiElement
{
	public RectTransform rectTransform;
	public bool affectPosition;
	public Vector3 newPosition;
	public bool affectSize;
	public Vector2 newSize;
	public bool affectOffset;
	public Vector2 newOffsetMin;
	public Vector2 newOffsetMax;
	public bool affectAnchor;
	public Vector2 newAnchorMin;
	public Vector2 newAnchorMax;
	public bool affectPivot;
	public Vector2 newPivot;
	public bool affectRotation;
	public Quaternion newRotation = Quaternion.identity;
	public bool affectScale;
	public Vector3 newScale = Vector3.one;
}
