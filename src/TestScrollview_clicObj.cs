/*
 * While this component is enabled, logs the name of the object under each tap, found from the main
 * camera through Common.GetClickedItem.
 */
using UnityEngine;

public class TestScrollview_clicObj : MonoBehaviour {
	void OnEnable () {
			FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
	}
	
	void OnDisable () {
			FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}

		void FingerGestures_OnFingerTap (int fingerIndex, Vector2 fingerPos)
		{
				GameObject clickedObject = Common.GetClickedItem (Camera.main);
				if (clickedObject != null)
						Debug.Log (clickedObject.name);

		}
}
