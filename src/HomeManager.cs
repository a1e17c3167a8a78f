/*
 * Runs the home menu scene as a singleton. It routes button presses to page changes, sound and
 * music toggles, sharing and store links, game-services sign-in and purchase restore, and it keeps
 * spawning decorative bouncing objects. On non-Amazon builds, Start subscribes to plugin and
 * sign-in events, and OnDestroy removes them. Most handlers share one input lock. When sound is
 * on, the action waits until the click sound ends, and isWaitingForEvent blocks other presses
 * meanwhile; the check_buttonState coroutine clears the flag half a second after the action runs.
 * checkPanelAnimating combines that flag with running panel animations to gate handlers.
 */
using Ionic.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

public class HomeManager : MonoBehaviour {
	#region Singleton
	/// <summary>
	/// The first HomeManager to wake takes the slot; later copies destroy themselves in Awake.
	/// </summary>
	private static HomeManager instance = null;

	public static HomeManager Instance
	{
		get { return instance; }
	}
	#endregion

	public UIServerNix UIServ = null;

	public GameObject BouncingBB = null;
	public Material[] BBMat = null;
	public Material[] HatMat = null;

	public Transform LeftSpawn = null;
	public Transform RightSpawn = null;

	public Image GameServiceIcon = null;
	public Text GameServicesConnect = null;
	public Sprite[] GameServicesImages = null;
	public Button[] GameServiceBtn = null;

	public RefAudioClip clic = null;
	public RefAudioClip cutsound = null;
	private StartClick sfxClick = null;

	public GameObject SoundCrossImg = null;
	public GameObject MusicCrossImg = null;

	public Text versionNumber = null;

	[Header("Debug")]
	public GameObject[] TestButtons = null;
	public Text alertText = null;

	[Header("Settings")]
	public VerticalLayoutGroup verticalLayout = null;
	public GameObject facebookBTN = null;
	public GameObject restoreBTN = null;

	private bool inAppReady = false;
	private bool isWaitingForEvent = false;

	private void Awake()
	{
		// A duplicate destroys itself and its GameObject, then returns before touching the debug
		// buttons, which belong to the surviving instance.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this;
		}

		//delete developer buttons
		foreach (var item in TestButtons)
		{
			DestroyImmediate(item);
		}
	}

	// Use this for initialization
	private void Start () {

		//if is not the amazon version, then show appromotion
		if (!CheckAmazon.isAmazon())
		{
			PluginScript.Instance.showPromo();
		}

		// The flag is cleared after the first tracked "StartHome", so later Start calls track
		// "Home" instead.
		if (BBPlayerPref.firstLaunch) {
			
			PluginScript.Instance.track("StartHome");
			BBPlayerPref.firstLaunch = false;

		} else {

			PluginScript.Instance.track("Home");
		
		}

		sfxClick = GameObject.Find("SoundClick").GetComponent<StartClick>();

		//Instanciante moving BB first time
		spawnFirstMovingBB();

		// A cross marks a disabled setting: both start shown and each is hidden if its setting is
		// on.
		SoundCrossImg.SetActive(true);
		MusicCrossImg.SetActive(true);

		if (BBPlayerPref.Instance.Sound.val)
			SoundCrossImg.SetActive(false);

		if (BBPlayerPref.Instance.Music.val)
			MusicCrossImg.SetActive(false);

		versionNumber.text = "v" + PluginScript.Instance.versionCode;

		// No stars on the first level marks a new player, so sign-in is attempted automatically.
		if (!CheckAmazon.isAmazon() && BBPlayerPref.Instance.starPerLevel[0] <= 0)
			GameService_TryToConnect();

		if (!CheckAmazon.isAmazon())
		{
			if (PluginScript.Instance.isSignedIn())
				PopupGameService_connect();
			// A new player's sign-in has just started: a logout would cancel it.
			else if (BBPlayerPref.Instance.starPerLevel[0] > 0)
				GameService_disconnect();
		}

		if (!CheckAmazon.isAmazon())
		{
			// All three outcomes go to one handler, which reads the live sign-in state and redraws
			// the button, so success, cancel and failure are handled alike.
			CollectionEventManager.eventGameServices_onSignInSucceeded += SwitchGPGSStateCB;
			CollectionEventManager.eventGameServices_onSignInCanceled += SwitchGPGSStateCB;
			CollectionEventManager.eventGameServices_onSignInFailed += SwitchGPGSStateCB;
		}

		if (!CheckAmazon.isAmazon())
		{
			initInApp();
			// These subscriptions are paired with the removals in OnDestroy.
			PluginScript.Instance.InAppTransaction += RestoreInApp_CallBack;
			PluginScript.Instance.InAppPrice += inAppInfo_CallBack;
		}
	}

	private void OnDestroy()
	{
		// Amazon builds never subscribed in Start, so there is nothing to remove.
		if (CheckAmazon.isAmazon())
			return;

		// The plugin object may already be destroyed during teardown; Unity's object bool check
		// guards that case.
		if (PluginScript.Instance)
		{
			PluginScript.Instance.InAppTransaction -= RestoreInApp_CallBack;
			PluginScript.Instance.InAppPrice -= inAppInfo_CallBack;
		}
		CollectionEventManager.eventGameServices_onSignInSucceeded -= SwitchGPGSStateCB;
		CollectionEventManager.eventGameServices_onSignInCanceled -= SwitchGPGSStateCB;
		CollectionEventManager.eventGameServices_onSignInFailed -= SwitchGPGSStateCB;
	}

	public void initInApp()
	{
		Debug.Log("init inApp");
		// Readiness is reset first and then set again by loadPrice from the cached price of the
		// first product.
		inAppReady = false;

		if (CheckAmazon.isAmazon())
			return;

		AndroidPlugin.Inapp.loadProductDetails();
		loadPrice();
	}

	public void callRestorePurchase()
	{
		if (CheckAmazon.isAmazon())
			return;

		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(clic, 0);

		PluginScript.Instance.track("Settings/ClickRestorePurchases");

		// A restore is only sent once a price has loaded; otherwise the player sees the "not
		// ready" alert.
		if (inAppReady)
			PluginScript.Instance.restorePurchases();
		else
			showAlert(TextManager.translate["inappNotReady"]);

	}

	public void showAlert(string alert)
	{
		alertText.text = alert;
		UIServ.ShowPage("Alert", "Settings");
	}

	private void loadPrice()
	{
		if (CheckAmazon.isAmazon())
			return;

		// Readiness depends only on the first product in the list: any non-empty price counts as
		// ready.
		string price = PluginScript.Instance.listInApp[0].price;
		Debug.Log("loadPrice " + price);

		if (string.IsNullOrEmpty(price))
			inAppReady = false;
		else
			inAppReady = true;
	}

	private void inAppInfo_CallBack(string identifier, string price)
	{
		if (CheckAmazon.isAmazon())
			return;

		Debug.Log("inApp ready");
		// The incoming price fills the first product only when it has none yet; the identifier
		// argument is not consulted. Readiness is then checked again.
		if (string.IsNullOrEmpty(PluginScript.Instance.listInApp[0].price))
			PluginScript.Instance.listInApp[0].price = price;

		loadPrice();
	}

	/// <summary>
	/// Maps a product id to an unlock mode. Mode 0 unlocks all levels; ids not listed unlock
	/// nothing.
	/// </summary>
	private static readonly Dictionary<string, int> unlockModeById = new Dictionary<string, int>(1) {
	  { "com.renrivan.game.bbr2.unlockalllevels", 0 }
	};
	private void RestoreInApp_CallBack(bool buy, PluginProps.InAppType type, string inAppID)
	{
		if (CheckAmazon.isAmazon())
			return;

		// Only restored and refunded transactions go on. Both show the same "purchaseRestored"
		// message, and every other type returns here.
		switch (type)
		{
			case PluginProps.InAppType.InAppRestored:
				PluginScript.Instance.track("Settings/" + inAppID + "/PurchaseRestored");
				showAlert(TextManager.translate["purchaseRestored"]);
				break;

			case PluginProps.InAppType.InAppRefound:
				PluginScript.Instance.track("Settings/" + inAppID + "/PurchaseRefounded");
				showAlert(TextManager.translate["purchaseRestored"]);
				break;

			default:
				return;
		}

		// The unlock needs buy to be true and an id; a refund reported with buy false shows the
		// alert but unlocks nothing.
		if (!buy || inAppID == null)
			return;
		
		int mask;
		// For example, the listed id gives mask 0, which sets both the all-levels unlock and the
		// purchase flag.
		if (unlockModeById.TryGetValue(inAppID, out mask)) {
			if (mask == 0) {
				Debug.Log("Unlock all levels");
				BBPlayerPref.Instance.allLevelsUnlock.val = true;
				BBPlayerPref.Instance.pref_buyInApp.val = true;
			}
		}
	}











	//----------------SETTINGS----------------//



	private void CheckFacebook(bool connected)
	{
		if (connected) {
			facebookBTN.SetActive(true);
		} else {
			// With the Facebook button hidden, the layout's top padding is set to 40.
			verticalLayout.padding.top = 40;
			facebookBTN.SetActive(false);
		}
	}












	//----------------NAVIGATION BETWEEN PAGES----------------//


	private void Update()
	{
		isPressingReturnBtn();
	}

	private bool checkPanelAnimating()
	{
		// Inactive panels are also collected, but only active ones with a running GEAnim count as
		// busy.
		var childs = UIServ.GetComponentsInChildren<CPanelNix>(true);

		//check all panel childs if there is not a animation running
		foreach (var item in childs)
			if (item.GetComponent<GEAnim>() && item.isActiveAndEnabled && item.GetComponent<GEAnim>().IsAnimating())
			{
				Debug.Log("l'animation de " + item.name + " n'est pas terminée");
				return true;//animation is still running
			}

		// A pending click-sound action also counts as busy, so navigation waits for it.
		if (isWaitingForEvent)
			return true;

		return false;

	}

	///Handle escape key presses.
	///Navigate between pages or ask to close game
	private void isPressingReturnBtn()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			callReturn();
	}

	public void callAPage(string page)
	{
		if (checkPanelAnimating())
			return;

		// The three named pages are tracked before they show; any other page name is shown without
		// tracking.
		switch (page)
		{
			case "Home":
				PluginScript.Instance.track("Home");
				UIServ.ShowPage("Home");
				break;
			case "Settings":
				PluginScript.Instance.track("Settings");
				UIServ.ShowPage("Settings");
				break;
			case "Quit":
				PluginScript.Instance.track("Quit");
				UIServ.ShowPage("Quit");
				break;
			default:
				UIServ.ShowPage(page);
				break;
		}
	}











	//----------------HOME PAGE BUTTONS----------------//



	public void callOtherGames()
	{
		// This handler skips the animation gate and the lock, and the counter rises at click time
		// even when the opening waits for the sound.
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(clic, OtherGames_CB, 0);
		else
			OtherGames_CB();

		BBAchievments.Instance.games.val += 1;
	}

	private void OtherGames_CB()
	{
		PluginUtils.shared.OnOtherGames();
	}



	public void callMoreGames()
	{
		Debug.Log("1111111111111");
		callAPage("Settings");
	}




	public void callAppOfDay()
	{
		if (checkPanelAnimating())
			return;

		if (BBPlayerPref.Instance.Sound.val) {
			// Stopping an older pending timer keeps it from clearing the lock that is set next,
			// before this sound ends.
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, appOfDay_callBack, 0);
		} else {
			// Without sound the action runs at once and no lock is taken.
			PluginScript.Instance.track("Home/AppOfTheDay/Click");
			AppOfTheDayU5.Instance.Clicked();
		}
	}

	private void appOfDay_callBack()
	{
		// The lock is released 0.5 seconds after the deferred action runs, via check_buttonState.
		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.track("Home/AppOfTheDay/Click");
		AppOfTheDayU5.Instance.Clicked();
	}

	public void callNewsLetter()
	{
		if (checkPanelAnimating())
			return;

		if (BBPlayerPref.Instance.Sound.val) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, newsletter_callBack, 0);
		} else {
			PluginUtils.shared.OnNewsletter();
		}

		// The counter is incremented at click time, with sound on or off.
		BBAchievments.Instance.news.val += 1;
	}

	private void newsletter_callBack()
	{
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnNewsletter();
	}



	public void callFacebook()
	{
		if (checkPanelAnimating())
			return;

		if (BBPlayerPref.Instance.Sound.val) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, facebook_callBack, 0);
		} else {
			PluginScript.Instance.showMagmaFacebook();
		}

		BBAchievments.Instance.social.val += 1;
	}

	private void facebook_callBack()
	{
		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.showMagmaFacebook();
	}



	public void callShare()
	{
		if (checkPanelAnimating())
			return;

		if (BBPlayerPref.Instance.Sound.val) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, share_callBack, 0);
		} else {
			PluginUtils.shared.OnShare();
		}

		BBAchievments.Instance.share.val += 1;
	}

	private void share_callBack()
	{
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnShare();
	}

	public void callPrivacy()
	{
		if (checkPanelAnimating())
			return;

		if (BBPlayerPref.Instance.Sound.val) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, privacy_callBack, 0);
		} else {
			PluginUtils.shared.OnPrivacy();
		}
	}

	private void privacy_callBack()
	{
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.OnPrivacy();
	}

	public void callAchievments()
	{
		if (CheckAmazon.isAmazon())
			return;

		if (checkPanelAnimating())
			return;

		// When not signed in, the press does nothing.
		if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.track("Home/GPGS/Achievements");
			if (BBPlayerPref.Instance.Sound.val) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, achievements_callBack, 0);
			} else {
				PluginUtils.shared.LoadAchievments();
			}
		
		}
	}

	private void achievements_callBack()
	{
		if (CheckAmazon.isAmazon())
			return;

		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.LoadAchievments();
	}

	public void callLeadBoard()
	{
		if (CheckAmazon.isAmazon())
			return;

		if (checkPanelAnimating())
			return;

		if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.track("Home/GPGS/Leaderboards");
			if (BBPlayerPref.Instance.Sound.val) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, leaderboard_callBack, 0);
			} else {
				PluginUtils.shared.LoadLeaderboards();
			}
			
		}
	}

	private void leaderboard_callBack()
	{
		if (CheckAmazon.isAmazon())
			return;

		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.LoadLeaderboards();
	}

	public void switchGameServiceState()
	{
		// On Amazon both actions return at once, so no click-sound lock is set.
		if (checkPanelAnimating() || CheckAmazon.isAmazon())
			return;

		// A signed-in player's press signs out; otherwise it tries to sign in, either after the
		// click sound or at once.
		if (PluginScript.Instance.isSignedIn()) {
			if (BBPlayerPref.Instance.Sound.val) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, GameService_disconnect, 0);
			} else {
				GameService_disconnect();
			}
			
		} else {

			if (BBPlayerPref.Instance.Sound.val) {
				StopCoroutine("check_buttonState");
				isWaitingForEvent = true;
				SoundEventManager.I.PlayMulti(clic, GameService_TryToConnect, 0);
			} else {
				GameService_TryToConnect();
			}
		}
	}

	//MENU
	public void GameService_TryToConnect()
	{
		if (CheckAmazon.isAmazon())
			return;

		// Start also calls this directly with no lock set; the timer then only clears a flag that
		// is already false.
		StartCoroutine("check_buttonState", 0.5f);
		PluginUtils.shared.PlayServicesLogin();
	}

	public void PopupGameService_connect()
	{
		if (CheckAmazon.isAmazon())
			return;

		PluginScript.Instance.track("Home/GPGS/LogIn");
	}
	public void GameService_disconnect()
	{
		if (CheckAmazon.isAmazon())
			return;

		StartCoroutine("check_buttonState", 0.5f);
		PluginScript.Instance.track("Home/GPGS/LogOut");
		PluginUtils.shared.PlayServicesLogout();
		// A sign-out raises no sign-in event, so the signed-out state is shown here.
		SwitchGPGSStateCB();

	}
	public void SwitchGPGSStateCB()
	{
		if (CheckAmazon.isAmazon())
			return;

		// Signed in: the label offers to disconnect, icon 0 is shown, and both game-service
		// buttons are enabled. Signed out: the label offers to connect, icon 1 is shown, and the
		// buttons are disabled.
		if (PluginScript.Instance.isSignedIn()) {
			GameServicesConnect.text = TextManager.translate["res_google_disconnect"];
			GameServiceIcon.sprite = GameServicesImages[0];
			GameServiceBtn[0].interactable = true;
			GameServiceBtn[1].interactable = true;
		} else {
			GameServicesConnect.text = TextManager.translate["res_google_connect"];
			GameServiceIcon.sprite = GameServicesImages[1];
			GameServiceBtn[0].interactable = false;
			GameServiceBtn[1].interactable = false;
		}
	}




	//----------------SETTINGS UI----------------//



	public void SwitchSoundActiveValue()
	{
		if (checkPanelAnimating())
			return;

		// The sound plays only while sound is still off, that is, when the player is turning sound
		// on.
		if (!BBPlayerPref.Instance.Sound.val) {
			SoundEventManager.I.PlayMulti(cutsound, 0);
		}

		BBPlayerPref.Instance.Sound.val = !BBPlayerPref.Instance.Sound.val;

		// The cross is flipped rather than set from the preference; this stays in step because
		// Start set it from the preference.
		SoundCrossImg.SetActive(!SoundCrossImg.activeSelf);
		SoundCrossImg.GetComponent<Image>().color = Color.white;

		var s = !BBPlayerPref.Instance.Sound.val ? "Off" : "On";
		PluginScript.Instance.track("Settings/Sounds/" + s);
	}


	public void SwitchMusicActiveValue()
	{
		if (checkPanelAnimating())
			return;

		// The music toggle plays its sound only when sound effects are on.
		if (BBPlayerPref.Instance.Sound.val) {
			SoundEventManager.I.PlayMulti(cutsound, 0);
		}

		BBPlayerPref.Instance.Music.val = !BBPlayerPref.Instance.Music.val;

		MusicCrossImg.SetActive(!MusicCrossImg.activeSelf);
		MusicCrossImg.GetComponent<Image>().color = Color.white;

		var s = !BBPlayerPref.Instance.Music.val ? "Off" : "On";
		PluginScript.Instance.track("Settings/Music/" + s);
	}

	public void ResetTuto()
	{
	}
	public void FinishTutoBonus()
	{
	}


	public void ResetUnlock()
	{
	}

	public void ResetLevels()
	{
	}

	public void FinishLevels()
	{
	}

	public void InAppBuyed()
	{
	}

	public void ResetCloud()
	{
		Debug.Log("[CLOUD]-Reset datas");
		// Cloud state slot 0 is overwritten with an empty byte array.
		AndroidPlugin.GameServices.AppState.updateImmediate(0, new byte[0]);
	}







	//----------------PLAY CALLBACK----------------//



	//PLAY BUTTON
	public void launchPlay()
	{
		if (checkPanelAnimating())
			return;

		PluginScript.Instance.track("Home/Play");
		// A player with no first-level stars goes to the first cinematic, and everyone else goes
		// to the level selector. Both routes load the "Loading" scene after setting
		// sceneNeedToLoad.
		if (BBPlayerPref.Instance.starPerLevel[0] <= 0)
		{
			//Launch cutscene
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		}
		else
		{
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		}
	}












	//----------------NAVIGATION-------------------//
	/**
	 * Callbacks for navigation pages
	 */
	public void callReturn()
	{
		if (checkPanelAnimating())
			return;

		// From a root page, Back stores that page in goBackToPage and opens Quit. Back on Quit or
		// Alert returns to goBackToPage.
		if (UIServ._currentPage == "IntroScreen" || UIServ._currentPage == "Home") {
			sfxClick.isBack();
			UIServ.goBackToPage = UIServ._currentPage;
			callAPage("Quit");

		} else if (UIServ._currentPage == "Settings" || UIServ._currentPage == "GameService") {

			sfxClick.isBack();
			callAPage("Home");

		} else if (UIServ._currentPage == "Quit") {

			sfxClick.isBack();

			PluginScript.Instance.track("Quit/No");
			callAPage(UIServ.goBackToPage);

		} else if (UIServ._currentPage == "Alert") {
			sfxClick.isBack();
			callAPage(UIServ.goBackToPage);
		}
	}


	public void QuitGame()
	{
		if (checkPanelAnimating())
			return;

		// "Quit/Yes" is tracked before the app quits, whether or not quitting waits for the click
		// sound.
		PluginScript.Instance.track("Quit/Yes");
		if (BBPlayerPref.Instance.Sound.val) {
			StopCoroutine("check_buttonState");
			isWaitingForEvent = true;
			SoundEventManager.I.PlayMulti(clic, quitCB, 0);
		} else {
			quitCB();
		}
	}


	private void quitCB()
	{
		StartCoroutine("check_buttonState", 0.5f);
		Application.Quit();
	}








	//----------------MOVING BB-------------------//
	private void spawnFirstMovingBB()
	{
		StartCoroutine(spawnMovingBB());
	}

	IEnumerator spawnMovingBB()
	{
		// Each spawn waits 1.5 to 3 seconds, and the coroutine restarts itself at the end, so
		// spawning goes on while this object lives.
		yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 3.0f));
		GameObject BB = GameObject.Instantiate(BouncingBB) as GameObject;

		// The integer Range excludes its maximum, so the result is 0 or 1 and each side is picked
		// half the time.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			// The object spawns 5 to 10 units above the spawn point and up to 5 units either way
			// on z.
			BB.transform.position = LeftSpawn.position + new Vector3(0, UnityEngine.Random.Range(5.0f, 10.0f), UnityEngine.Random.Range(-5.0f, 5.0f));
			BB.transform.rotation = LeftSpawn.rotation;
			BB.GetComponent<BouncingBB>().isFromLeft = true;
		}
		else
		{
			BB.transform.position = RightSpawn.position + new Vector3(0, UnityEngine.Random.Range(5.0f, 10.0f), UnityEngine.Random.Range(-5.0f, 5.0f));
			BB.transform.rotation = RightSpawn.rotation;
			BB.GetComponent<BouncingBB>().isFromLeft = false;
		}
		BB.GetComponent<BouncingBB>().moveForward = true;

		StartCoroutine(spawnMovingBB());
	}













	//-----------------MAINTAIN QUIT---------------//

	//UNITY METHODS
	private void OnApplicationPause(bool isPaused)
	{
		// On resume with a click action still pending, the lock release is scheduled, since
		// leaving the app can interrupt that action's own timer.
		if (!isPaused && isWaitingForEvent)
			StartCoroutine("check_buttonState", 0.5f);
	}









	private IEnumerator check_buttonState(float delay)
	{
		// The lock clears only after the delay, which gives a deferred action half a second before
		// new presses count.
		yield return new WaitForSeconds(delay);

		if (isWaitingForEvent)
			isWaitingForEvent = false;

	}
}
