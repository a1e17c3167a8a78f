/*
 * Builds the side-scrolling level-selector map and runs its opening camera approach. Start finds
 * StartLv, the first level with no stars, and then loadtMapStart takes 12 world blocks from pools,
 * chains each one after the previous block's "Right" marker, parents them under content and shifts
 * content so the current world starts in view. While updateState is 0, Update moves content in
 * depth and lines it up with the current world's markers. Once that world's second marker is
 * inside the screen, Update hands control to the ScrollRect and afterwards only clamps scrolling
 * at both map ends. LateUpdate shows or hides each block's detail child by whether its markers lie
 * within the camera's horizontal range. Cubes read the singleton Instance for the content position
 * and the in-app button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Xml.Serialization;


public class LevelSelectorManager : MonoBehaviour{
	/// <summary>
	/// World index from a zero-based level: StartLv / 20 + 1, e.g. StartLv 45 gives world 3; index 0 is
	/// the empty start block. With every level starred, StartLv is the level count: its last level's world.
	/// </summary>
	private const int LvPerWorld = 20;

	private int StartWorld{
		get{return Mathf.Min(StartLv, LevelsManagerPrefab.Instance.LevelList.Count - 1) / LvPerWorld + 1;}
	}

	public enum enumLevelSelectorWorldType{
		None,
		EmptyBegin,
		WesternTown,
		WesternCenter,
		WesternIronway,
		Garden,
		WesternDesert,
		Desert,
		River,
		IndianForest,
		IndianVillage,
		IndianTown,
		EmptyEnd,
	}

	/// <summary>
	/// Singleton backing field; it stays null until an instance runs Awake.
	/// </summary>
	private static LevelSelectorManager instance = null;
	public static LevelSelectorManager Instance{
		get{return instance;}
	}
	void Awake(){
		// A second manager destroys both its component and its GameObject, so the first instance
		// stays in place.
		if (instance != null && instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			Debug.Log ("Destroy");
			return;
		}else {
			instance = this;
		}
	}


	/// <summary>
	/// Start overwrites this with the first unstarred level, so the inspector value does not last.
	/// </summary>
	public int StartLv = 1;

	public GameObject haloForNextLv;

	public RectTransform content;
	public ScrollRect scrollView;
	/// <summary>
	/// Gives the world type for each of the 12 slots; loadtMapStart reads indexes 0 to 11, so it
	/// needs at least 12 entries.
	/// </summary>
	public List<enumLevelSelectorWorldType> listWorlds;
	/// <summary>
	/// The 12 placed blocks. Index 1 is the first real world (StartWorld is always at least 1), and
	/// index 10 serves as the end for the content size and the right-hand scroll clamp.
	/// </summary>
	[DoNotSerialize] public LevelSelectorBG[] map;

	[DoNotSerialize] public int sizeBlock = 75;

	public  LevelSelectorBG WesternTownPrefab;
	public  LevelSelectorBG WesternCenterPrefab;
	public  LevelSelectorBG WesternIronwayPrefab;

	public  LevelSelectorBG GardenPrefab;

	public  LevelSelectorBG WesternDesertPrefab;
	public  LevelSelectorBG DesertPrefab;

	public  LevelSelectorBG RiverPrefab;

	public  LevelSelectorBG IndianForestPrefab;
	public  LevelSelectorBG IndianVillagePrefab;
	public  LevelSelectorBG IndianTownPrefab;

	public  LevelSelectorBG EmptyBeginPrefab;
	public  LevelSelectorBG EmptyEndPrefab;

	public Material MaterialButtonOn;
	public Material MaterialButtonOff;
	public AdsSprite[] adsSprites;
	public GameObject btnInAppFromNoVideo;

	/// <summary>
	/// World points of the top screen corners at the far clip plane, computed once in Start;
	/// checkMaps compares marker x values against them.
	/// </summary>
	Vector3 camLeft;
	Vector3 camRight;
	Vector3 initCanvasPosition;
	Vector3 initContentPos;
	Vector3 reperePos;
	LevelSelectorRepere[] reperes;

	/// <summary>
	/// -1 until the map is first placed, 0 during the opening approach, 1 once scrolling is handed
	/// to the user.
	/// </summary>
	private int updateState = -1;
	float targetZ;
	GameObject leftTarget;
	GameObject botTarget;
	/// <summary>
	/// Latched once the current world's third marker is on screen; nothing resets it.
	/// </summary>
	bool needReposY = false;

	void Start ()
		{
		initCanvasPosition = content.root.position;
		// For example, stars per level [3,2,0,…] give StartLv 2. If every level has stars, StartLv
		// stays at the level count. starPerLevel needs at least that many entries.
		StartLv = LevelsManagerPrefab.Instance.LevelList.Count;
		for (int i = 0; i < StartLv; i++) {
			if (BBPlayerPref.Instance.starPerLevel [i] == 0) {
				StartLv = i;
				break;
			}
		}

		loadtMapStart ();

		Camera cam = Camera.main;
		
		camLeft = cam.ScreenToWorldPoint(new Vector3(0f,Screen.height,cam.farClipPlane));
		
		camRight = cam.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,cam.farClipPlane));

		// Re-read after loadtMapStart has already shifted content.
		initContentPos = content.position;
	}

	private Vector3 DecalWorlds()
	{
		int tmpCursor = StartWorld;
		scrollView.enabled = false;

		reperes = map [tmpCursor].reperes;

		// Offset of one sizeBlock per world before the current one, so world 3 gives (-150,0,0).
		// It also disables scrolling and refreshes reperes.
		return new Vector3 (-sizeBlock * (tmpCursor - 1), 0, 0);
	}

	private Vector3 DecalContent()
	{
		int tmpCursor = StartWorld;
		scrollView.enabled = false;

		reperes = map [tmpCursor].reperes;

		// Adds the absolute x values of the initial content position and the current world's first
		// marker; loadtMapStart subtracts the result from the canvas root position.
		return new Vector3 (Mathf.Abs(initContentPos.x), 0, 0) + new Vector3 (Mathf.Abs(reperePos.x), 0, 0);
	}

	private float MiddleMap(){
		int tmpCursor = StartWorld;
		reperes = map [tmpCursor].reperes;
		if (reperes.Length > 0) {
			// Half the horizontal gap between the current world's first two markers; it is 0 when
			// the world has no markers.
			return Vector3.Distance (new Vector3 (reperes [0].transform.position.x, 0, 0), new Vector3 (reperes [1].transform.position.x, 0, 0)) / 2;
		} else {
			return 0;
		}
	}

	public void loadtMapStart ()
	{
		map = new LevelSelectorBG[12];
		for (int i = 0; i < map.Length; i++) {

			// The starting x is (i-1)*sizeBlock + 25, so block 0 starts at -50 and block 3 at 175.
			// The cursor passed to SetPosition is i-1.
			map [i] = giveMyWorld (listWorlds[i], "World" + Common.int2String000 (i + 1), new Vector3 ((i - 1) * sizeBlock + 25, 2, 0), Quaternion.identity,i - 1);

			// Every block prefab needs children named "Left" and "Right". Despite its name,
			// rightRepere holds the Left marker.
			Vector3 rightRepere = map [i].transform.FindChild ("Left").transform.position;
			Vector3 center = map [i].transform.position;
			Vector3 rightRepere2 = map [i].transform.FindChild ("Right").transform.position;

			// Block 0 is anchored at content's x; each later block is anchored at the previous
			// block's Right marker.
			Vector3 targetPos = new Vector3 (content.position.x, rightRepere.y, rightRepere.z);

			if (i > 0) {
				targetPos = map [i - 1].transform.FindChild ("Right").transform.position;
			}

			// Adding the Left-to-centre distance to the anchor puts the block's Left marker at
			// that anchor (when Left lies left of the centre), which chains the blocks end to end.
			float decal = Vector3.Distance (new Vector3 (rightRepere.x, 0, 0), new Vector3 (center.x, 0, 0));

			if (i == 0) {
				// Block 0 is pulled back by half the distance between its Left and Right markers.
				decal -= Vector3.Distance (rightRepere, rightRepere2) / 2;
			}

			map [i].transform.position = targetPos + new Vector3 (decal, 0, 0);
		}

		SetParents ();

		initContentPos = content.position;
        int tmpCursor = StartWorld;
        reperes = map [tmpCursor].reperes;
		// The current world needs at least three markers, because Update reads reperes[0], [1] and
		// [2].
		reperePos = reperes [0].transform.position;

		// Only the first build positions content and starts the opening approach.
		if (updateState == -1) {
			scrollView.enabled = false;
			content.position = -DecalContent () + initCanvasPosition;
			updateState = 0;
			targetZ = content.position.z;
		}

		float WorldSize = map [10].transform.localPosition.x;
		// The content width runs to block 10's local x minus one block, which sets how far the
		// ScrollRect can scroll.
		content.sizeDelta = new Vector2 (WorldSize - sizeBlock, 0);
	}

	private void SetParents(){
		for (int i = 0; i < map.Length; i++) {
			map [i].transform.SetParent (content);
			// Tilting by 360 minus the camera's pitch makes the blocks face the camera: a pitch of
			// 30 gives 330. The y and z offsets scale with each block's own scale.
			map [i].transform.localEulerAngles = new Vector3 (360 - Camera.main.transform.eulerAngles.x, 0, 0);
			map [i].transform.localPosition = new Vector3 (map [i].transform.localPosition.x, -70 * map [i].transform.localScale.y, -10 * map [i].transform.localScale.z);
		}
	}

	void Update(){
		Vector3 world1 = Camera.main.WorldToScreenPoint(map[1].reperes[0].transform.position);

		Vector3 world2 = Camera.main.WorldToScreenPoint (reperes [0].transform.position);

		Vector3 world2bis = Camera.main.WorldToScreenPoint (reperes [1].transform.position);

		Vector3 world2Down = Camera.main.WorldToScreenPoint (reperes [2].transform.position);

		Vector3 worldEnd = Camera.main.WorldToScreenPoint (map [10].reperes [1].transform.position);
		scrollView.inertia = true;

		// Once scrolling is handed over, only edge clamping remains. If world 1's first marker is
		// right of the left screen edge, content moves 1 unit per frame and inertia is off; the
		// right end does the same using block 10's second marker.
		if (scrollView.enabled || updateState != 0) {
			if (world1.x > 0) {
				scrollView.inertia = false;
				content.position -= new Vector3 (1, 0, 0);
			}

			if (worldEnd.x < Screen.width) {
				scrollView.inertia = false;
				content.position += new Vector3 (1, 0, 0);
			}
		} else if(world2bis.x > Screen.width) {
			// Lerp(0,150,dt*2) equals 300*dt, so at 60 fps targetZ grows by about 5 per frame, and
			// content eases toward it at rate dt*2.
			targetZ += Mathf.Lerp (0, 150, Time.deltaTime * 2f);
			content.localPosition = Vector3.Lerp (content.localPosition, new Vector3 (content.localPosition.x, content.localPosition.y, targetZ), Time.deltaTime * 2f);
			if (world2Down.y > 0) {
				needReposY = true;
			}

			// The helper objects are created once and reused every frame.
			if (leftTarget == null) {
				leftTarget = new GameObject ("leftTarget");
			}
			if (botTarget == null) {
				botTarget = new GameObject ("botTarget");
			}

			// leftTarget is the world point on the left screen edge at the first marker's height
			// and distance. A gap under 40 is closed so the marker ends 2 units right of that
			// point.
			leftTarget.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (0, world2.y, Vector3.Distance(Camera.main.transform.position, reperes [0].transform.position)));
			float decal = reperes [0].transform.position.x - leftTarget.transform.position.x;
			if ((Mathf.Abs (decal)) < 40) {
				content.position += new Vector3 (-decal + 2, 0, 0);
			}

			if (needReposY) {
				// botTarget is the point on the bottom screen edge below the third marker.
				// Parenting it to the current world's block puts both in one local space; Y and Z
				// gaps under 20 are then removed from content.
				botTarget.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (world2Down.x, 0, Vector3.Distance(Camera.main.transform.position, reperes [2].transform.position)));

				int tmpCursor = StartWorld;
				if (botTarget.transform.parent != map [tmpCursor].transform) {
					botTarget.transform.SetParent (map [tmpCursor].transform);
				}

				float decalY = reperes [2].transform.localPosition.y - botTarget.transform.localPosition.y;
				float decalZ = reperes [2].transform.localPosition.z - botTarget.transform.localPosition.z;

				if (Mathf.Abs (decalY) < 20) {
					content.localPosition += new Vector3 (0, -decalY, 0);
				}
				if (Mathf.Abs (decalZ) < 20) {
					content.localPosition += new Vector3 (0, 0, -decalZ);
				}
			}
		} else {
			// The second marker is on screen, so the approach ends and the user takes over
			// scrolling.
			updateState = 1;
			scrollView.enabled = true;
		}
	}

	void LateUpdate(){
		checkMaps ();
	}

	private void checkMaps(){
		foreach (LevelSelectorBG map in this.map) {
			// Blocks with fewer than two markers, or with only one child, are left as they are.
			if (map.reperes.Length >= 2) {
				bool isActive = false;

				if ((map.reperes [0].transform.position.x >= camLeft.x && map.reperes [0].transform.position.x <= camRight.x) || (map.reperes [1].transform.position.x >= camLeft.x && map.reperes [1].transform.position.x <= camRight.x)) {
					isActive = true;
				} else {
					isActive = false;
				}

				// The block's second child is active only while either of its first two markers
				// lies horizontally between camLeft and camRight; SetActive is called only when
				// that changes.
				if (map.transform.childCount > 1 && map.transform.GetChild (1).gameObject.activeSelf != isActive) {
					map.transform.GetChild (1).gameObject.SetActive (isActive);
				}
			}
		}
	}

	/// <summary>
	/// Takes an instance of the matching prefab from its pool, then sets its name, local position
	/// and rotation and its cursor. None or an unknown type logs an error and returns null.
	/// </summary>
	public LevelSelectorBG giveMyWorld(enumLevelSelectorWorldType type, string name, Vector3 pos, Quaternion rot,int Cursor){
		LevelSelectorBG currWorldSelectorBlock = null;
		switch (type) {
		case enumLevelSelectorWorldType.None:Debug.LogError ("NONE");break;
		case enumLevelSelectorWorldType.EmptyBegin:currWorldSelectorBlock = FastPoolManager.GetPool(EmptyBeginPrefab).FastInstantiate().GetComponent<LevelSelectorBG> (); break;
		case enumLevelSelectorWorldType.EmptyEnd:currWorldSelectorBlock = FastPoolManager.GetPool(EmptyEndPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.WesternTown:currWorldSelectorBlock = FastPoolManager.GetPool(WesternTownPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.WesternCenter:currWorldSelectorBlock = FastPoolManager.GetPool(WesternCenterPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.WesternIronway:currWorldSelectorBlock = FastPoolManager.GetPool(WesternIronwayPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.Garden:currWorldSelectorBlock = FastPoolManager.GetPool(GardenPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.WesternDesert:currWorldSelectorBlock = FastPoolManager.GetPool(WesternDesertPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.Desert:currWorldSelectorBlock = FastPoolManager.GetPool(DesertPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.River:currWorldSelectorBlock = FastPoolManager.GetPool(RiverPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.IndianForest:currWorldSelectorBlock = FastPoolManager.GetPool(IndianForestPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.IndianVillage:currWorldSelectorBlock = FastPoolManager.GetPool(IndianVillagePrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		case enumLevelSelectorWorldType.IndianTown:currWorldSelectorBlock = FastPoolManager.GetPool(IndianTownPrefab).FastInstantiate().GetComponent<LevelSelectorBG> ();break;
		default:Debug.LogError ("BAD TYPE");break;
		}
		if(currWorldSelectorBlock != null){
			currWorldSelectorBlock.name = name;
			currWorldSelectorBlock.transform.localPosition = pos;
			currWorldSelectorBlock.transform.localRotation = rot;

			currWorldSelectorBlock.SetPosition (Cursor);
		}
		return currWorldSelectorBlock;
	}

	/// <summary>
	/// World position of content; tiles compare it every frame to detect scrolling.
	/// </summary>
	public Vector3 getContentPos(){
		return content.position;
	}
}
