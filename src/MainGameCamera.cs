/*
 * Drives the in-game camera and turns player taps into bubble shots. UpdateState controls the
 * camera's phases. In SceneGame, state 0 moves the camera back to its start position and state 1
 * orbits it once around CubePointer; reaching 2 unpauses the game and hands control to the player.
 * In state 2, a drag orbits the camera and a tap that misses the UI spawns the selected bubble
 * prefab. FireBubbleShot3 and then FireBubbleShot2 aim the bubble at the tap point and push it
 * there. Values above 2 run a separate pull-back-and-orbit motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MainGameCamera : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// The numeric values 0 to 3 are passed to SpellBook.LaunchBB through an int cast, so
    /// reordering members changes what it receives.
    /// </summary>
    public enum TypeOfBBFire
    {
        BBFire,
        BBGiga,
        BBGlass,
        BBIce
    };

    /// <summary>
	/// Objects of the scene
	/// </summary>
	public GameObject CubePointer;
    public GameObject fireBubble;
    public GameObject GigaBubble;
    public GameObject GlassBubble;
    public GameObject IceBubble;
    public RefAudioClip begin;

    /// <summary>
	/// Type Of BubbleBlast In Shot
	/// </summary>
	private MainGameCamera.TypeOfBBFire TypeOfBBtoLaunch;

    /// <summary>
	/// Instance of UIServerNix found in the scene.
	/// </summary>
	private UIServerNix UIserv;

    /// <summary>
	/// Bool for testing utils, can be used in cinematic to know if player is currently hitting the screen.
	/// </summary>
	public bool isTapingOnUI = false;

    /// <summary>
	/// World camera position.
	/// </summary>
	Vector3 cameraStartPosition;

    /// <summary>
	/// Status value, concern camera update loop
	/// </summary>
	public float UpdateState = 0f;

    /// <summary>
    /// Degrees turned so far in the intro orbit; Update compares it against 360 to end state 1.
    /// </summary>
    private float rotationCpt = 0;

    /// <summary>
	/// Speed of camera during intro.
	/// </summary>
	private float introRotationSpeed = 1;

    /// <summary>
	/// The current finger associated with the drag gesture (-1 when none)
	/// </summary>
	private int dragFingerIndex = -1;

    /// <summary>
	/// Graphic raycaster in order to know if we hit UI
	/// </summary>
	GraphicRaycaster gr;

    /// <summary>
	/// Raycast detection Pointer event Data, hoping not to instantiate every time we tap
	/// </summary>
	PointerEventData ped;

    #endregion

    #region INITIALISATION

    // Register the Finger Gesture Events
    void OnEnable()
    {
        Debug.Log("Registering finger gesture events from C# script");

        // Only tap, drag begin and drag move are subscribed here, and OnDisable removes exactly
        // these three, so no handler stays attached while the component is disabled.
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;

        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
    }

    // Unregister the Finger Gesture Events
    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;

        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
    }

    void Start()
    {
        // These set FingerGestures' shared default recognizer settings: taps and drags are
        // recognised for one finger only.
        FingerGestures.Defaults.Tap.RequiredFingerCount = 1;
        FingerGestures.Defaults.Tap.ResetMode = GestureRecognizer.GestureResetMode.StartOfTouchSequence;
        FingerGestures.Defaults.Tap.MoveTolerance = 10;

        FingerGestures.Defaults.Tap.MaxDuration = 0;

        FingerGestures.Defaults.Drag.RequiredFingerCount = 1;
        FingerGestures.Defaults.Drag.MoveTolerance = 15;
        FingerGestures.Defaults.Drag.ResetMode = GestureRecognizer.GestureResetMode.StartOfTouchSequence;

        UIserv = UnityEngine.GameObject.FindObjectOfType<UIServerNix>();
        // Outside SceneGame the intro is skipped and the camera is interactive at once; only
        // SceneGame saves the start position that states 0 and 1 need.
        if(SceneManager.GetActiveScene().name != "SceneGame")
        {
            UpdateState = 2;
        }
        else
        {
            cameraStartPosition = transform.position;
            // Moves the camera up 7.5 and back 15 from its start, the distance state 0 then covers
            // on the way back.
            transform.position += new Vector3(0f, 0.75f, -1.5f) * 10f;
            UIserv.ShowPageOver("SkipIntro");
        }

        // The begin clip plays only when the sound preference is on.
        if(BBPlayerPref.Instance.Sound.val == true)
            SoundEventManager.I.PlayMulti(begin, 0.0f);
    }

    #endregion

    #region LOOP

    public void Update()
    {
        // Nothing runs until a GameManager exists, because both intro states pause or unpause
        // through it.
        if(!GameManager.Instance)
        {
            return;
        }

        if (UpdateState < 2)
        {
            if (UpdateState == 0)
            {
                // Called every frame while in state 0 to keep the game paused during the approach.
                GameManager.Instance.activePause();
                // At speed 1 each frame moves by (0, -0.15, +0.3), so the 15-unit z offset is
                // covered in 50 frames; after skipIntro it takes 5 frames.
                transform.position -= new Vector3(0f, 0.75f, -1.5f)*0.2f * (introRotationSpeed);
                // The step can overshoot, so the position snaps to the saved start once z reaches
                // it.
                if(transform.position.z >= cameraStartPosition.z)
                {
                    transform.position = cameraStartPosition;
                    UpdateState = 1;
                }
            }
            else if (UpdateState == 1)
            {
                // Turns 2 degrees per frame, or 20 after skipIntro, about CubePointer's vertical
                // axis.
                transform.RotateAround(CubePointer.transform.position, Vector3.up, 2f * introRotationSpeed);
                rotationCpt += 2f * introRotationSpeed;
                if (rotationCpt >= 360f)
                {
                    // Undoes any overshoot: at speed 10, a total of 354 becomes 374, so the camera
                    // turns back 14 degrees and ends exactly one full turn.
                    transform.RotateAround(CubePointer.transform.position, Vector3.up, -(rotationCpt - 360f));
                    UIserv.HidePageOver("SkipIntro");
                    // The tutorial panel is shown instead of the game UI whenever a TutoCaller
                    // exists in the scene.
                    if (GameObject.FindObjectOfType<TutoCaller>() == null)
                    {
                        UIserv.ShowPage("GameUI");
                    }
                    else
                    {
                        UIserv.ShowPage("TutoPannel");
                    }
                    UpdateState = 2;
                    GameManager.Instance.unactivePauseNow();
                }
            }
        }
        // UpdateState is public, so a caller can set it above 2. Then the camera climbs and backs
        // away until the value reaches 20 (from 3 that takes about 1.7 seconds at 10 per second)
        // while always orbiting at 7.5 degrees per second.
        if (UpdateState > 2)
        {
            if (UpdateState < 20)
            {
                transform.Translate(0f, Time.deltaTime * 2.5f, Time.deltaTime * -5f);
                UpdateState += Time.deltaTime * 10;
            }
            transform.RotateAround(CubePointer.transform.position, Vector3.up, Time.deltaTime * 7.5f);
        }
    }

    /// <summary>
    /// Only multiplies the intro step sizes by 10; the states still end as usual in Update.
    /// </summary>
    public void skipIntro()
    {
        introRotationSpeed = 10;
        UIserv.HidePageOver("SkipIntro");
    }

    public void setTypeOfBB(MainGameCamera.TypeOfBBFire type)
    {
        TypeOfBBtoLaunch = type;
    }

    #endregion

    #region EVENTS
    //--Swipe
    private void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {

    }

    //--Drag
    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        dragFingerIndex = fingerIndex;
    }

    /// <summary>
    /// Only the finger that began the drag may rotate, and only in state 2. A 5-pixel move at a
    /// frame time of 0.02 seconds turns the camera 1 degree.
    /// </summary>
    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (dragFingerIndex != fingerIndex)
        {
        	return;
        }

        if (UpdateState != 2)
        {
            return;
        }
        transform.RotateAround(CubePointer.transform.position, Vector3.up, delta.x * 10 * Time.deltaTime);
    }

    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
		dragFingerIndex = -1;

    }

    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        // Looks up the object named Canvas on the first tap that finds it, and adds a
        // GraphicRaycaster if none exists, so UI hits can be tested.
        if (gr == null && GameObject.Find("Canvas"))
        {
            if (GameObject.Find("Canvas").GetComponent<GraphicRaycaster>())
            {
                gr = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();
            }
            else
            {
                gr = GameObject.Find("Canvas").AddComponent<GraphicRaycaster>();
            }
        }
        if (ped == null)
        {
            // Reused for every tap; only its position is updated.
            ped = new PointerEventData(null);
        }

        // Taps count only while the GameUI page is current; on any other page nothing is fired.
        if (UIserv != null && UIserv._currentPage != "GameUI")
        {

            isTapingOnUI = false;
            return;
        }
		// A tap with more than one finger on the screen fires nothing.
		if (Input.touchCount > 1)
		{
			return;
		}
        isTapingOnUI = false;

        	
        if (UpdateState != 2)
        	return;


        if (GameManager.Instance && !GameManager.Instance.canPlay)
            return;

        // Any UI element under the pointer takes the tap, and no bubble is fired.
        ped.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        if (gr != null)gr.Raycast(ped, results);
        if(results.Count > 0)
        {
            return;
        }

        GameObject spawned;
        // The fire bubble is the fallback for any unhandled type.
        switch (TypeOfBBtoLaunch)
        {
            case TypeOfBBFire.BBFire:
                spawned = fireBubble;
                break;
            case TypeOfBBFire.BBGiga:
                spawned = GigaBubble;
                break;
            case TypeOfBBFire.BBGlass:
                spawned = GlassBubble;
                break;
            case TypeOfBBFire.BBIce:
                spawned = IceBubble;
                break;
            default:
                spawned = fireBubble;
                break;
        }
        // SpellBook is told of the launch before the bubble is created.
        if(SpellBook.Instance != null)
        {
            SpellBook.Instance.LaunchBB((int)TypeOfBBtoLaunch);
        }
        GameObject bblaunch;

        // The camera's world x and y, each plus 1, are passed as screen coordinates with depth 0.
        // FireBubbleShot2 then moves the body again along the aim direction.
        Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x + 1f, transform.position.y + 1f, 0f));
        bblaunch = (GameObject)Instantiate(spawned, position, Quaternion.identity);
        // In these two worlds the body gets a constant push: -250 on x when a BBWorld_TrainWorld
        // exists, otherwise +175 on z when a BBWorld_WorldRaft exists.
        if (GameObject.FindObjectOfType<BBWorld_TrainWorld>() != null)
        {
            bblaunch.transform.FindChild("BBBody").gameObject.AddComponent<ConstantForce>();
            bblaunch.transform.FindChild("BBBody").gameObject.GetComponent<ConstantForce>().force = new Vector3(-250f, 0, 0);
        }
        else if (GameObject.FindObjectOfType<BBWorld_WorldRaft>() != null)
        {
            bblaunch.transform.FindChild("BBBody").gameObject.AddComponent<ConstantForce>();
            bblaunch.transform.FindChild("BBBody").gameObject.GetComponent<ConstantForce>().force = new Vector3(0f, 0, 175f);
        }
        // The child BBBody, not the spawned root, is what gets aimed and pushed.
        GameObject bbbodyshoot = bblaunch.transform.Find("BBBody").gameObject;
        FireBubbleShot3(bbbodyshoot);
        return;
    }

    /// <summary>
    /// Checks canPlay again, then lets a clicked enemy body or hat react before the shot. Every
    /// tag, including no hit, ends in FireBubbleShot2.
    /// </summary>
    private void FireBubbleShot3(GameObject go)
    {
        if (GameManager.Instance && !GameManager.Instance.canPlay)
            return;
        GameObject clickedItem = Common.GetClickedItem(Camera.main);
        if (clickedItem != null)
        {
            Vector3 clickedPosition = clickedItem.transform.position;
            switch (clickedItem.tag)
            {
                case "BBEnemyBody":
                    // SendMessageUpwards reaches the clicked object and its parents;
                    // DontRequireReceiver means a missing handler is ignored.
                    clickedItem.SendMessageUpwards("SwitchSourcilFromRayCast", SendMessageOptions.DontRequireReceiver);
                    FireBubbleShot2(go);
                    break;
                case "BBEnemyHat":
                    clickedItem.SendMessageUpwards("SwitchSourcilFromRayCast", SendMessageOptions.DontRequireReceiver);
                    FireBubbleShot2(go);
                    break;
                default:
                    FireBubbleShot2(go);
                    break;
            }
        }
        else
        {
            FireBubbleShot2(go);
        }
    }

    private void FireBubbleShot2(GameObject go)
    {
        // The launch counter goes up once per shot that reaches this point.
        if(BBAchievments.Instance != null)
        {
            BBAchievments.Instance.bblaunched.val += 1;
        }
        Vector3 p0 = transform.position;
        Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition); //Ray from camera to the marker under the cursor
        // Takes the point on the click ray that lies as far from the camera as CubePointer does;
        // dir then points from that point back toward the camera.
        float distance = Vector3.Distance(CubePointer.transform.position, transform.position);
        Vector3 p1 = clickRay.GetPoint(distance);
        Vector3 dir = p0 - p1;
        dir.Normalize();
        // Moves the body the other way, toward the click, by the near clip distance plus its own
        // width: with a near plane of 0.3 and a width of 1, that is 1.3 units.
        go.transform.position += dir * (-GetComponent<Camera>().nearClipPlane - go.GetComponent<Collider>().bounds.size.x);

        go.GetComponent<Rigidbody>().useGravity = false;
        // An instance of a prefab named BubbleBlastGiga gets that root name from Unity, and it is
        // pushed 13 times harder than other bubbles. The force is negative dir, toward the click
        // point.
        if(go.transform.root.name == "BubbleBlastGiga(Clone)")
            go.GetComponent<Rigidbody>().AddForce(dir * -13000, ForceMode.Impulse);
        else
            go.GetComponent<Rigidbody>().AddForce(dir * -1000, ForceMode.Impulse);
    }
    #endregion
}
