// Stand-in of the Unity engine (UnityEngine.EventSystems): the event system's pointer data, raycast results
// and the check whether the pointer is over a UI graphic.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public Vector2 screenPosition;
		public bool isValid { get { return module != null && gameObject != null; } }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		public static EventSystem current { get { return cur; } set { cur = value; } }
		internal static void ResetStatics() { cur = null; }

		void OnEnable() { cur = this; }
		void OnDisable() { if (cur == this) cur = null; }

		// Every active raycaster in the scene, in turn.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster r in Object.FindObjectsOfType<BaseRaycaster>())
				if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
		}

		// True when a UI graphic is under the mouse pointer.
		public bool IsPointerOverGameObject(int pointerId = -1)
		{
			List<RaycastResult> hits = new List<RaycastResult>();
			RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
			return hits.Count > 0;
		}
	}
}
