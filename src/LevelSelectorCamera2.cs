/*
 * Turns taps in the level selector into fired bubbles. A tap handler is subscribed to
 * FingerGestures only while this component is enabled. The handler ignores taps when the UI page
 * is not "LvSelectUI", when more than one touch is down, when the no-video or alert popup is
 * visible, or when a UI graphic lies under the pointer. Otherwise it spawns BubbleBlastFire just
 * below the main camera and pushes its BBBody toward the point on the tap ray. Start sets the
 * default tap and drag recognizer settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectorCamera2 : MonoBehaviour
{

	private int FingerIndex = -1;
	private int cursor = 1;
	public GameObject[] worldparts;
	public GameObject BubbleBlastFire;
	public GameObject MiddleScene;
	public Transform content;
	public UIServerNix UIserv;
	public GameObject PopupNoVieoAvaible;
    public GameObject popupAlert;
    public bool isTapingOnUI;

    private GraphicRaycaster gr;
    private PointerEventData ped;

    /// <summary>
    /// Pairing this with the removal in OnDisable stops the handler from running while disabled and
    /// from being added twice across enable cycles.
    /// </summary>
    private void OnEnable()
	{
		FingerGestures.OnFingerTap    +=  FingerGestures_OnFingerTap;

	}
	private void OnDisable()
	{
		FingerGestures.OnFingerTap    -=  FingerGestures_OnFingerTap;

	}

    public void tapOnUI()
    {
        isTapingOnUI = true;
    }

	void FingerGestures_OnFingerTap(int  fingerIndex, Vector2 fingerPos)
    {
        // The raycaster is looked up once and then cached. If CanvasUI has no GraphicRaycaster,
        // one is added so the UI check below can run.
        if (gr == null)
        {
            if (GameObject.Find("CanvasUI").GetComponent<GraphicRaycaster>())
            {
                gr = GameObject.Find("CanvasUI").GetComponent<GraphicRaycaster>();
            }
            else { gr = GameObject.Find("CanvasUI").AddComponent<GraphicRaycaster>(); }
        }

        if (ped == null)
        {
            ped = new PointerEventData(null);
        }

        // Leaving the page, or the no-video popup below, clears isTapingOnUI. An early return for
        // multi-touch or for the alert popup leaves the flag as it was.
        if (UIserv._currentPage != "LvSelectUI")
        {
            isTapingOnUI = false;
            return;
        }
        if (Input.touchCount > 1)
        {
            return;
        }

        if (PopupNoVieoAvaible.activeInHierarchy)
        {
            isTapingOnUI = false;
            return;
        }

        if (popupAlert != null && popupAlert.activeSelf)
        {
            return;
        }


        //Set up the new Pointer Event
        ped.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        //Raycast using the Graphics Raycaster and mouse click position
        gr.Raycast(ped, results);

        // A hit on any UI graphic means the tap belongs to the UI, so no bubble is fired.
        if (results.Count > 0) {
            return;
        }

        isTapingOnUI = false;

        Vector3 aimingpos;
		// The bubble starts half a unit below the camera.
		aimingpos = new Vector3(Camera.main.transform.position.x  , Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);


        GameObject go = (GameObject)Instantiate(BubbleBlastFire, aimingpos, Quaternion.identity);
		go.transform.SetParent(content);
		GameObject go2 = go.transform.FindChild("BBBody").gameObject;
		go2.transform.position = aimingpos;


		Vector2 da = Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(da);

		// The distance from this object to MiddleScene is used as the depth along the tap ray.
		// normal2 points from that target back to the bubble, so the negative force sends the
		// bubble toward the target.
		float distance = Vector3.Distance(MiddleScene.transform.position, transform.position);
		Vector3 normal = ray.GetPoint(distance);
		Vector3 normal2 = go2.transform.position - normal;
		normal2.Normalize();
	    	    //launch the bubble
		go2.GetComponent<Rigidbody>().useGravity = false;
		// Gravity is off and the impulse is applied at once, so the bubble flies in a straight
		// line at a fixed speed.
		go2.GetComponent<Rigidbody>().AddForce(normal2 * -2000, ForceMode.Impulse);
	}

	// Use this for initialization
	void Start()
	{
		// A tap needs exactly one finger, and its recognizer resets at the start of each new touch
		// sequence.
		FingerGestures.Defaults.Tap.RequiredFingerCount  =  1;
		FingerGestures.Defaults.Tap.ResetMode       =  GestureRecognizer.GestureResetMode.StartOfTouchSequence;                                                                                                                                                        
		FingerGestures.Defaults.Tap.MoveTolerance   =  10; // allow the finger to move up to 10 pixels                                                                                                                                                                
		FingerGestures.Defaults.Tap.MaxDuration     =  0; // ignore max duration                                                    
                                                                      
		FingerGestures.Defaults.Drag.RequiredFingerCount  =  1;          
		FingerGestures.Defaults.Drag.MoveTolerance  =  15;  // starts dragging when finger moves by at least 15 pixels from its start position          
		FingerGestures.Defaults.Drag.ResetMode      =  GestureRecognizer.GestureResetMode.StartOfTouchSequence
;
	}
}
