/*
 * A level tile in the level selector that shows its one-based number and its star rating, faces
 * the camera while visible, and reacts when a bubble object named "BBBody" with a
 * LevelSelectorBubbleBlast hits it. A locked tile knocks the bubble back. An unlocked tile spawns
 * a physics copy of itself as debris and shrinks itself to zero. After 0.9 s it either calls
 * launchLevel or, if video-gated, shows a rewarded video first. When no video is shown to the end,
 * needToRepop makes LateUpdate grow the tile back to its starting scale. The tile's collider
 * follows its visibility only while no click or repop is pending.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class LevelSelectorCube : MonoBehaviour
{
	/// <summary>
	/// Zero-based: the label shows level + 1, and tracking pads that number to four digits, so
	/// level 4 gives "0005".
	/// </summary>
	public int level = 1;
	public bool isLock = true;
	public bool isLockByVideo = true;

	/// <summary>
	/// Indexes starTabMat, so it must stay below that array's length; Start clamps negative values
	/// to 0.
	/// </summary>
	public int nbStar = 0;

	public Sprite[] starTab;
	public Material[] starTabMat;

	public LSSpriteText nbLvImage;
	public MeshRenderer starImage;
	public MeshRenderer videoImage;
	public MeshRenderer body;
	private BoxCollider lvlCollider;
	/// <summary>
	/// Set when the tile is hit and cleared when repop ends; while set, the visibility-based
	/// collider toggling in LateUpdate is skipped.
	/// </summary>
	private bool lockClick;

	private Vector3 initScale;
	private Vector3 contentPosCache = new Vector3 ();
	/// <summary>
	/// Set when the video path fails; LateUpdate then grows the tile back to initScale each frame.
	/// </summary>
	private bool needToRepop;

	void Start ()
	{
		nbLvImage.initText (level + 1);
		// Unlocked tiles show the material for their star count; locked tiles hide the star image.
		if (starTab != null && starImage != null) {
			if (!isLock) {
				if (nbStar < 0) {
					nbStar = 0;
				}
				starImage.material = starTabMat[nbStar];
			} else {
				starImage.gameObject.SetActive (false);
			}
		}
		initScale = transform.localScale;

		lvlCollider = GetComponent<BoxCollider> ();
		// The collider starts enabled only if the tile's body is already on screen.
		if (body.isVisible) {
			transform.LookAt (Camera.main.transform);
			contentPosCache = LevelSelectorManager.Instance.getContentPos ();
			lvlCollider.enabled = true;
		} else {
			lvlCollider.enabled = false;
		}
	}

	void LateUpdate ()
	{
		float dst = transform.position.x - Camera.main.transform.position.x;
		if (body.isVisible) {
			// The tile re-aims at the camera only when the scrolled content has moved. Unity's
			// Vector3 != uses approximate equality, so tiny drifts do not count.
			if (contentPosCache != LevelSelectorManager.Instance.getContentPos ()) {
				transform.LookAt (Camera.main.transform);
				contentPosCache = LevelSelectorManager.Instance.getContentPos ();

				// The collider is re-enabled only if no click or repop is in progress, so a
				// shrunken tile cannot be hit again.
				if (!lvlCollider.enabled && !needToRepop && !lockClick) {
					lvlCollider.enabled = true;
				}
			}
		} else {
			if (lvlCollider.enabled && !needToRepop && !lockClick) {
				lvlCollider.enabled = false;
			}
		}

		if (needToRepop) {
			// The tile grows until its x scale reaches the start value; then the collider and the
			// level label come back and the click lock is released.
			if (transform.localScale.x < initScale.x) {
				lvlCollider.enabled = false;
				repopLevel ();
			} else {
				needToRepop = false;
				lockClick = false;
				lvlCollider.enabled = true;
				nbLvImage.gameObject.SetActive (true);
			}
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		// A bubble that has already bounced off a tile is ignored, so each bubble triggers at most
		// once.
		if (other.GetComponentInChildren<LevelSelectorBubbleBlast> () && other.GetComponentInChildren<LevelSelectorBubbleBlast> ().alreadyTouch) {
			return;
		}

		// Any collider not named "BBBody", or any hit on a locked tile, ends here. Only a BBBody
		// that has both a Rigidbody and a LevelSelectorBubbleBlast gets the lock sound and
		// knock-back.
		if (other.name != "BBBody" || isLock) {
			if (other.GetComponentInChildren<Rigidbody> () && other.name == "BBBody" && other.GetComponentInChildren<LevelSelectorBubbleBlast> ()) {
				var lampion = other.GetComponentInChildren<LevelSelectorBubbleBlast> ();
				SoundEventManager.I.PlayMulti (lampion.sfx_lock, 0);
				Rigidbody rb = other.GetComponentInChildren<Rigidbody> ();
				// Gravity is switched on and the velocity reset, then a large backward push with a
				// random sideways part of up to ±7500 throws the bubble away.
				rb.useGravity = true;
				rb.velocity = new Vector3 ();
				rb.AddForce (rb.transform.forward * -10000.0f + new Vector3 (Random.Range (-7500.0f, 7500.0f), 0, 0));
				lampion.alreadyTouch = true;
			}
			Debug.Log ("niveau bloqué");
			return;
		}

		// The level must be in [0, LevelList.Count) before anything is spawned.
		if (level >= LevelsManagerPrefab.Instance.LevelList.Count || level < 0) {
			Debug.LogError ("NOT ENOUGH LEVELS !!!");
			return;
		}

		// The clone becomes the flying debris. It loses its LevelSelectorCube, becomes a solid
		// rigidbody, hides its labels, gets an explosion force and is destroyed after 5 s.
		var cloneBlock = (GameObject)Instantiate (this.gameObject, transform.position, transform.rotation);

		lockClick = true;

		// Scaling to zero hides the tile while the object stays active, so the coroutine started
		// below keeps running and repop can grow the tile back from zero.
		transform.localScale = Vector3.zero;

		lvlCollider.enabled = false;

		LevelSelectorCube cloneBCube = cloneBlock.GetComponent<LevelSelectorCube> ();
		StartCoroutine (hitCubeLevel ());

		Rigidbody cloneRB = cloneBlock.AddComponent<Rigidbody>();

		cloneRB.isKinematic = false;
		cloneBlock.GetComponent<Collider>().isTrigger = false;
		cloneBCube.nbLvImage.gameObject.SetActive(false);
		nbLvImage.gameObject.SetActive (false);
		cloneBCube.starImage.gameObject.SetActive(false);
		cloneBCube.videoImage.gameObject.SetActive(false);

		Destroy(cloneBlock.GetComponent<LevelSelectorCube>());
		cloneRB.AddExplosionForce(1000.0f,transform.position + new Vector3(0,1,-2), 5.0f);
		
		Destroy (cloneBlock, 5.0f);
	}

	IEnumerator hitCubeLevel(){
		yield return new WaitForSeconds (0.9f);
		if (isLockByVideo) {
			// When a video is ready, validVideoReward receives the result; otherwise the in-app
			// button (except on Amazon) and the no-video page appear, and the tile repops.
			if (VideoReward.Instance.IsReady ()) {
				PluginScript.Instance.track ("LevelSelector/ClickLevel/" + (level + 1).ToString ("D4")+"/VideoReady");
				VideoReward.Instance.Show (validVideoReward);
			}
			else {
				PluginScript.Instance.track ("LevelSelector/ClickLevel/" + (level + 1).ToString ("D4")+"/NoVideoAvailable");

				if (!CheckAmazon.isAmazon()) {
					LevelSelectorManager.Instance.btnInAppFromNoVideo.SetActive (true);
				}

				GameObject.FindObjectOfType<UIServerNix> ().ShowPageOver ("NoVieoAvaible");
				needToRepop = true;

			}
		} else {
			PluginScript.Instance.track ("LevelSelector/ClickLevel/" + (level + 1).ToString ("D4"));
			launchLevel ();
		}
	}

	void validVideoReward(ShowResult r){
		PluginScript.Instance.track ("LevelSelector/ClickLevel/" + (level + 1).ToString ("D4")+"/"+r);
		// Results are compared by their names; only Finished launches the level. Any other result
		// shows the in-app button and the no-video page, then repops the tile.
		if (r.ToString () == ShowResult.Finished.ToString ()) {
			launchLevel ();
		} else {
			LevelSelectorManager.Instance.btnInAppFromNoVideo.SetActive (true);
			GameObject.FindObjectOfType<UIServerNix> ().ShowPageOver ("NoVieoAvaible");
			needToRepop = true;
		}
	}

	private void repopLevel ()
	{
		// MoveTowards limits the move to Time.deltaTime of vector length per frame. From zero to
		// (1,1,1) the distance is about 1.73, so the repop takes about 1.73 s.
		transform.localScale = Vector3.MoveTowards (transform.localScale, initScale, Time.deltaTime);
	}

	public void launchLevel ()
	{
		// The modulo wraps the index into the list: with 60 levels, level 62 gives 2.
		LevelsManagerPrefab.Instance.lvToLoad = level % LevelsManagerPrefab.Instance.LevelList.Count;

		LevelsManagerPrefab.Instance.isTuto = true;
		LevelsManagerPrefab.Instance.isTuto = false;

		int cinematic = LevelsManagerPrefab.Instance.LevelList [LevelsManagerPrefab.Instance.lvToLoad].nbCinematic;
		int tuto = LevelsManagerPrefab.Instance.LevelList [LevelsManagerPrefab.Instance.lvToLoad].nbTuto;

		// A cinematic takes priority. Next comes a tutorial whose LevelTutoLocker entry is false,
		// which also sets isTuto. Otherwise the normal game scene is chosen.
		if (cinematic != 0) {
			// Check cinematic id in table
			string cinematicName = LevelsManagerPrefab.Instance.cinematicName [cinematic];
			// Cinematic names not listed here leave sceneNeedToLoad as it was.
			switch (cinematicName) {
				case "SceneCutsceneScaffold":       
					BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;       
					break;  
				case "SceneCutsceneSmallIsland":
					BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic2;
					break;
				case "SceneCutsceneTrain":       
					BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic3;       
					break;
			}

			UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading");
		} else if (tuto != 0 && !BBPlayerPref.Instance.LevelTutoLocker [tuto]) {
			LevelsManagerPrefab.Instance.isTuto = true;
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading");
		} else {
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
		}
		// Every branch ends by loading the "Loading" scene, with sceneNeedToLoad set beforehand.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading");
	}
}
