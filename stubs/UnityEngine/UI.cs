// Stand-in of the Unity engine (UnityEngine.UI, UnityEngine.Canvas/RectOffset): UI widgets that hold their state
// (nothing is drawn), a ScrollRect that drags its content and a GraphicRaycaster. Screen rectangle of a graphic,
// kept simple: its RectTransform's world position is taken as its screen centre and sizeDelta x lossyScale as its
// size (canvases in screen pixels).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Canvas c = t.GetComponent<Canvas>(); if (c != null) return c; }
				return null;
			}
		}

		internal bool Holds(Vector2 p)
		{
			RectTransform rt = rectTransform;
			if (rt == null) return false;
			Vector3 c = rt.position, s = rt.lossyScale;
			Vector2 size = rt.sizeDelta;
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(size.x * s.x) * 0.5f && Mathf.Abs(p.y - c.y) <= Mathf.Abs(size.y * s.y) * 0.5f;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		bool on = true;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		float v;
		public float value { get { return v; } set { float n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); } }
	}

	// While enabled, a press on no other canvas's graphic that moves past the drag threshold (10 px) drags content
	// with the pointer, on the plane of content seen by the main camera, along the allowed axes; after release,
	// with inertia on, content goes on at the drag's velocity, which decelerates (rate 0.135 a second).
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public bool inertia { get; set; } = true;
		public Vector2 velocity { get; set; }
		public void StopMovement() { velocity = Vector2.zero; }

		bool pressed, dragging;
		Vector2 press;
		Vector3 contentStart;

		Vector3 OnContentPlane(Vector2 p)
		{
			Transform cam = Camera.main.transform;
			return Camera.main.ScreenToWorldPoint(new Vector3(p.x, p.y, Vector3.Dot(contentStart - cam.position, cam.forward)));
		}

		void LateUpdate()
		{
			Vector2 p = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				List<RaycastResult> hits = new List<RaycastResult>();
				foreach (BaseRaycaster r in FindObjectsOfType<BaseRaycaster>())
					if (r.isActiveAndEnabled)
						r.Raycast(new PointerEventData(null) { position = p }, hits);
				pressed = content != null && hits.TrueForAll(h => h.gameObject.GetComponentInParent<ScrollRect>() == this);
				dragging = false;
				press = p;
				contentStart = pressed ? content.position : Vector3.zero;
			}
			if (pressed && Input.GetMouseButton(0))
			{
				dragging |= (p - press).magnitude > 10f;
				if (!dragging)
					return;
				Vector3 d = OnContentPlane(p) - OnContentPlane(press);
				Vector3 target = contentStart + new Vector3(horizontal ? d.x : 0f, vertical ? d.y : 0f, 0f);
				if (Time.deltaTime > 0f)
					velocity = (Vector2)(target - content.position) / Time.deltaTime;
				content.position = target;
				return;
			}
			pressed = dragging = false;
			if (!inertia || content == null || velocity.magnitude < 1f)
				velocity = Vector2.zero;
			else
			{
				content.position += (Vector3)(velocity * Time.deltaTime);
				velocity *= (float)Math.Pow(0.135, Time.deltaTime);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	// Hits the active, enabled raycast-target graphics under its object (its canvas) that hold the point;
	// topmost (last drawn, i.e. last in hierarchy order) first.
	public class GraphicRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled) return;
			Graphic[] all = GetComponentsInChildren<Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				Graphic g = all[i];
				if (!g.isActiveAndEnabled || !g.raycastTarget || !g.Holds(eventData.position)) continue;
				resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, depth = i, index = resultAppendList.Count, screenPosition = eventData.position });
			}
		}
	}
}
