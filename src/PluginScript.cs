/*
 * Holds the monetisation and services settings edited in the Unity inspector, and forwards calls
 * to the AndroidPlugin wrappers for ads, in-app purchases, game services, cloud data and sharing.
 * Awake keeps one persistent instance, registers products and ad placements, and starts the first
 * preloads. Most public methods return early when their feature flag is off. Callbacks such as
 * transactionOk, retrievePrice, Adskit_onVideoLoaded and the Notify methods update the shared
 * lists and flags, then raise the C# events that game code subscribes to. Achievements and
 * leaderboards are looked up by their iOS identifier but submitted with their Android identifier.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System;

//Gestion de la monetisation
public class PluginScript : MonoBehaviour
{
	/// <summary>
	/// Any code can set this to request a PlayerPrefs write. LateUpdate saves at most once per
	/// frame and then clears it, so many writes in one frame cost a single Save.
	/// </summary>
	public bool toSavePlayerPrefs;

	
	/// <summary>
	/// These feature switches are set in the inspector. Awake and most methods below check the
	/// matching one and do nothing when it is false.
	/// </summary>
	public bool mmusiaEnabled = false;
	public bool inAppIOS = false;
	public bool inAppAndroid = false;
	public bool inAppWP8 = false;
    public bool screendimming = false;
    public bool tracker = false;
	public bool gameCenter = false;
	public bool pub = false;
	public bool testPub = false;
	public bool testInapp = false;
    public bool interstitiel = false;
    public bool cloud = false;
	
    public PluginScript()
    {
    }

	[Space(10)]
	public string packageName;
	public string googlshare;
	public string minipage;

	[Space(10)]
	[trim]
	public string interstitielAndroid;
	[trim]
	public string interstitielIphone;
	[trim]
	public string interstitielIpad;
	[trim]
	public string interstitielWp8;

    
    [Space(10)]
	public string idenTrackerIOS;
	public string idenTrackerWP8;
	public string idApp;

	[Space(10)]
	public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
	
	
	/// <summary>
	/// These are the banner placements. A placement's position in this list is the index that
	/// initPub, showPub, hidePub and setKeywords use, so reordering the list changes which banner
	/// each index targets.
	/// </summary>
	public List<PluginProps.AdConfig> listAds = new List<PluginProps.AdConfig>();
	
	[Serializable]
	public class Pub
	{
		public string identifier;
		public bool isiPad;
		public PluginProps.AdUserType type;
		public PluginProps.AdUserPos position;
	}
	
	public List<Pub> listPub = new List<Pub>();
	
	[Serializable]
	public class PubAndroid
	{
		public string identifierAndroid;
		public string identifierOnTabletAndroid;
		public string identifierOnSmallTabletAndroid;
		public PluginProps.AdUserType type;
		public PluginProps.AdUserPos position;
	}
	
	public List<PubAndroid> listPubAndroid = new List<PubAndroid>();
	
	/// <summary>
	/// These are the rewarded video slots. A slot's position is its Adskit video index. Its ready
	/// flag is cleared when a preload or show starts and set again by Adskit_onVideoLoaded.
	/// </summary>
	public List<PluginProps.AdVideoConfig> listVideoAds = new List<PluginProps.AdVideoConfig>();
	
	/// <summary>
	/// Achievements are searched by idIOS, and the matching idAndroid is what gets sent to game
	/// services. The leaderboard list below works the same way.
	/// </summary>
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	
	public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();

	/// <summary>
	/// Maps event names to Android event identifiers for SendServicesEvent.
	/// </summary>
	public List<PluginProps.ServicesEvent> listEvents = new List<PluginProps.ServicesEvent>();
    
	/// <summary>
	/// These fields hold one pending save-image request. saveImageInAlbum fills them and
	/// OnFinishSaveImageInAlbum consumes them. A second request made before the first finishes
	/// overwrites the first.
	/// </summary>
	GameObject targetSIA = null;
	string callbackSIA;
	string pathSIA;

	private static PluginScript instance = null;
	/// <summary>
	/// Awake resolves this type name and instantiates it as the AndroidPlugin.EventHandler. It must
	/// name a type with a parameterless constructor that can be cast to that handler, or Awake
	/// throws at that call.
	/// </summary>
	public string eventHandler;
	public string eventHandlerWP8;
	public string adincube_android_key;
	public string adincube_iOS_key;

	/// <summary>
	/// The interstitial state works as follows. Preloading runs only while the ad is not ready.
	/// NotifyInterstitielLoaded sets ready. InterstitielShow needs ready and not open.
	/// NotifyInterstitielClosed resets both flags and preloads again.
	/// </summary>
	private bool isInterstitielReady = false;

    private bool isInterstitielOpen = false;
	
	public bool mmusiaIsOpen = false;

	/// <summary>
	/// Awake copies this to AndroidPlugin.Adskit.UseHeader before it adds any ad view.
	/// </summary>
	public bool Adskit_UseHeader = true;
	/// <summary>
	/// The empty default delegate lets LateUpdate invoke this without a null check. Subscribers run
	/// every frame, before the PlayerPrefs save.
	/// </summary>
	public event Action onLateUpdate = delegate
	{
	};
	void LateUpdate()
	{
		onLateUpdate();
		// The flag is cleared right after the check, so one request produces exactly one Save. A
		// request made later in the same frame is carried to the next frame.
		if (toSavePlayerPrefs)
		{
			PlayerPrefs.Save();
		}
		toSavePlayerPrefs = false;
	}
    /// <summary>
    /// Faultness and deprecatined getter and setter
    /// </summary>
    public bool inApp
    {
	    // Only inAppAndroid is read here, so inAppIOS and inAppWP8 do not affect any of the in-app
	    // checks that use this property.
	    get {
		    return inAppAndroid;
	    }
    }


    
    public float dpi()
	{
		//Context = 160 dpi
		return AndroidPlugin.Core.dpi(160f);
    }
    /// <summary>
    /// Fin Faultness and deprecatined getter and setter
    /// </summary>
	public string versionCode
	{
		get {
			// Returns the player version string set in Unity, not a numeric build code.
			return Application.version;
		}
	}
	public static PluginScript Instance {
        get {
            // Falls back to a scene search when called before Awake has run. It can still return
            // null if no PluginScript exists.
            if (instance == null) {
                instance  = FindObjectOfType<PluginScript>() as PluginScript;
            }
            return instance;
        }
    }

	void Awake()
    {
    	// With screendimming off, the device screen is kept on for the whole session.
    	if (!screendimming)
        	Screen.sleepTimeout = SleepTimeout.NeverSleep;
    	
        // The internal handler is attached before any purchase callback can arrive, so the paid
        // flags in listInApp follow every successful transaction.
        InAppTransaction += selfInAppTransaction;

		this.gameObject.name = "Plugin";
        // On Amazon devices gameCenter is switched off before initialisation. As a result,
        // initGameCenter and every achievement and leaderboard submission return early.
        if (AndroidPlugin.Core.IsAmazon())
        {
            gameCenter = false;
        }
		// A second copy, such as one in a reloaded scene, destroys itself and returns before any
		// plugin initialisation. This keeps native setup to a single run.
		if(instance != null && instance != this)
        {
			Destroy(this);
			Destroy(this.gameObject);
            return;
        }
        else
        {
			instance = this;
			DontDestroyOnLoad(this);
		}
        

		// Either test flag adds the DEBUGMODE component.
		if(testPub || testInapp)
            gameObject.AddComponent<DEBUGMODE>();
        AndroidPlugin.Core.Initialize((AndroidPlugin.EventHandler)Activator.CreateInstance(Utils.GetTypeByName(eventHandler)));
        
        if(mmusiaEnabled)
        	initMMusia();
        //inapp
        if(inApp)
		{
            // Products are registered lowercased, which is why every later identifier comparison
            // also lowercases.
            foreach (PluginProps.InApp p in listInApp)
            {
                AndroidPlugin.Inapp.addProduct(p.identifier.ToLower());
            }
			//chargement des prix des inApps au demarrage
            AndroidPlugin.Inapp.loadProductDetails();
        }

        //gameCenter
        if(gameCenter)
        	initGameCenter();
        //pub
        if(pub)
        {
        	// Banners and videos each number their entries from zero. These indexes are the ones
        	// later passed to showPub, hidePub, ShowVideo and Adskit_reload.
        	int i = 0;
			AndroidPlugin.Adskit.UseHeader = Adskit_UseHeader;
        	foreach (PluginProps.AdConfig ad in listAds)
				initPub(i++, ad);
			i = 0;
			foreach (PluginProps.AdVideoConfig ad in listVideoAds)
				initPub(i++, ad);
	        
	     	// Only one interstitial is registered, and InterstitielPreload and InterstitielShow
	     	// always address it as index 0.
	     	if(interstitiel == true)
	     	{
	        	AndroidPlugin.Adskit.addInterstitialAd(interstitielAndroid); 
	        	InterstitielPreload();
	        }
        }
		// This only logs a warning; startup continues with an empty idApp.
		if (string.IsNullOrEmpty (idApp))
			Debug.LogWarning ("idApp vide, le ask4rate ne fonctionnera pas");

	}

	
	/// <summary>
	/// A load is requested only while no interstitial is ready. Readiness comes later from
	/// NotifyInterstitielLoaded, so calling this repeatedly before the load finishes sends repeated
	/// requests.
	/// </summary>
	void InterstitielPreload()
	{
		if (pub == false)
			return;
		
		if (!isInterstitielReady)
		{
            AndroidPlugin.Adskit.preloadInterstitialAd(0);
		}
	}
	
	public void openItunes (string s) {
		Application.OpenURL(s);
	}

    /// <summary>
    /// Nothing happens if the ad is not loaded yet or is already open. isInterstitielOpen stays
    /// true until NotifyInterstitielClosed, which prevents double shows.
    /// </summary>
    public void InterstitielShow()
    {
		if(pub == false)
			return;
        
		if (isInterstitielReady && !isInterstitielOpen)
		{
            isInterstitielOpen = true;
            
            AndroidPlugin.Adskit.showInterstitialAd(0);
        }
	}

    //Should be called when interstiel get close
    public void NotifyInterstitielClosed()
    {
        // Ready is cleared before preloading so that InterstitielPreload will actually issue the
        // next request.
        isInterstitielReady = false;
        isInterstitielOpen = false;
        InterstitielPreload();
    }

    //Should be called when Interstitial get loaded
    public void NotifyInterstitielLoaded()
    {
        isInterstitielReady = true;
    }

	public void initMMusia()
	{
		if (!mmusiaEnabled)
			return;
	}

	public void showMoreGames()
	{
		if (!mmusiaEnabled)
			return;
		AndroidPlugin.Mmusia.showMoreGames();
	}

	public void showOtherGames()
	{
		if (!mmusiaEnabled)
			return;
		AndroidPlugin.Mmusia.showOtherGames();
	}
	
	public void showNews()
	{
		if (!mmusiaEnabled)
			return;
		AndroidPlugin.Mmusia.showNews();
	}
	
	//Attention n'existe pas sur android
	public void showPromo()
	{
		if (!mmusiaEnabled)
			return;
	}

	[Obsolete("Use native code instead")]
	public void startAsk4Rate()
	{
	}

	public void rate()
	{
	}
	[Obsolete("Use native code instead")]
	public void showAsk4Rate()
	{
		AndroidPlugin.Mmusia.showAsk4Rate();
	}
	
	/// <summary>
	/// The slot is marked not ready even when ads are off, so IsVideoReady and the flag stay
	/// consistent. The AdColony setup runs before the provider is added and the first preload is
	/// requested.
	/// </summary>
	public void initPub(int index, PluginProps.AdVideoConfig p)
	{
		p.ready = false;
		if (pub == false)
			return;
        AndroidPlugin.Adskit.setupVideo(p.adcolonyAppID, p.adcolonyZoneID);
        // A non-empty facebookID selects the Facebook video provider. An empty one falls back to
        // mediationID through mediation.
        if(p.facebookID != string.Empty)
        {
            AndroidPlugin.Adskit.addVideo(AndroidPlugin.Adskit.AdVideoProvider.AD_VIDEO_PROVIDER_FACEBOOK, p.facebookID);
        }
        else
        {
            AndroidPlugin.Adskit.addVideo(AndroidPlugin.Adskit.AdVideoProvider.AD_VIDEO_PROVIDER_MEDIATION, p.mediationID);
        }

        AndroidPlugin.Adskit.preloadVideo(index);
	}

	void rewardBasedVideoAdDidStartPlaying()
	{
	}
	
	/// <summary>
	/// Ready is cleared before showing, so the same slot reports not ready until
	/// Adskit_onVideoLoaded marks it again. When pub is off, onfinish is never subscribed, so
	/// callers should not wait for it.
	/// </summary>
	public void ShowVideo(int index, System.Action<ShowResult> onfinish)
	{
		if (pub == false)
			return;
		listVideoAds[index].ready = false;
        // The callback waits on a shared event; CollectionEventManager.VideoEnded answers it once.
        CollectionEventManager.onvideoend += onfinish;
        AndroidPlugin.Adskit.showVideo(index);
	}
	
	
	/// <summary>
	/// The index must be within listVideoAds, otherwise this throws ArgumentOutOfRangeException.
	/// </summary>
	public void Adskit_onVideoLoaded(int index)
	{
		listVideoAds[index].ready = true;
	}
	
	/// <summary>
	/// Requests another load for the slot. The ready flag stays unchanged until
	/// Adskit_onVideoLoaded runs.
	/// </summary>
	public void Adskit_reload(int index)
	{
        AndroidPlugin.Adskit.preloadVideo(index);
	}
	
	public bool IsVideoReady(int index)
	{
		if (pub == false)
			return false;
		return listVideoAds[index].ready;
	}
	
	/// <summary>
	/// The index must match this placement's registration order for setKeywords to target the right
	/// view. Any non-empty keywords are applied right after the view is added.
	/// </summary>
	public void initPub(int index, PluginProps.AdConfig p)   
	{
		if (pub == false)
			return;

		if (testPub)
			Debug.LogError("ATTENTION ! ON A MIS UNE PUB DE TEST !");

        // The identifier is picked by device size. A big tablet uses identifierOnTabletAndroid,
        // any other tablet uses identifierOnSmallTabletAndroid, and a phone uses
        // identifierAndroid. testPub switches the provider from AdinCube to Unity Ads.
        AndroidPlugin.Adskit.addAdView(
            (!Utils.isBigTablet ? (!Utils.isTablet ? p.identifierAndroid : p.identifierOnSmallTabletAndroid) : p.identifierOnTabletAndroid),
            (testPub ? AndroidPlugin.Adskit.AdProvider.AD_PROVIDER_UNITY_ADS : AndroidPlugin.Adskit.AdProvider.AD_PROVIDER_ADINCUBE), 
            p.type_istablet, p.position);
        if(p.keywords.Length > 0)
        {
            AndroidPlugin.Adskit.setKeywords(index, p.keywords);
        }
	}
    /// <summary>
    /// shown is recorded on the AdConfig so game code can tell which banners are visible. idLastPub
    /// must be within listAds.
    /// </summary>
    public void showPub(int idLastPub, int offsetX = 0, int offsetY = 0)
    {
		if (pub == false)
			return;
		listAds[idLastPub].shown = true;
        AndroidPlugin.Adskit.showAds(idLastPub);
    }
    public void hidePub(int idLastPub)
    {
		if (pub == false)
			return;
		
		listAds[idLastPub].shown = false;
        AndroidPlugin.Adskit.hideAds(idLastPub);
    }
	
	public void initTracker(string idTracker)
	{
		if(tracker == false)
			return;
	}
	
	public void initCloud()
	{
		if (cloud) {
        }
	}
	
	
	public void track(string track)
	{

	}
	
	public void trackDimension(int dimentionID, int val)
	{

	}
	
	public void trackMetric(int metricID, int val)
	{
	}

	/// <summary>
	/// Returns null when no event has that name, and SendServicesEvent passes that value on
	/// unchanged.
	/// </summary>
	public string idandroid_of_event(string name) {

		PluginProps.ServicesEvent e = listEvents.Find(x => x.name == name);
		if (e==null)
			return null;
		return e.idAndroid;
	}

	public void SendServicesEvent(string name, int increment)
	{
        AndroidPlugin.GameServices.Events.increment(idandroid_of_event(name), increment);
	}
	public void initGameCenter()
	{
		if (!gameCenter)
			return;
	}
	
	
	
	public void resetAchievement()
	{
		if (!gameCenter)
			return;
	}
	
	
	/// <summary>
	/// Treats the number as a list position. With three achievements, 2 returns 2 and 3 returns -1.
	/// </summary>
	private int achivementExist(int idAchievement)
	{
		if (listAchievements.Count <= idAchievement)
			return -1;
		return idAchievement;
	}
	
	/// <summary>
	/// Searches linearly by idIOS using case-sensitive Equals. It returns the first match's
	/// position, or -1 if none matches.
	/// </summary>
	private int achivementExist(string idAchievement)
	{
		for (int i = 0; i < listAchievements.Count; i++)
		{
            if (listAchievements[i].idIOS.Equals(idAchievement))
            {
				return i;
			}
		}
        return -1;
	}
	
	/// <summary>
	/// The order of checks matters. An unknown id is logged even when signed out. When the player
	/// is not signed in, the unlock is dropped rather than queued.
	/// </summary>
	public void submitAchievement(string idAchievement)
	{
		if (!gameCenter)
			return;

        int id = achivementExist(idAchievement);
        
		if (id == -1)
        {
			Debug.LogError("Achievement -" + idAchievement + "- not found");
            return;
        }
        
        if (!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Achievements.unlock(listAchievements[id].idAndroid);
	}

	[Obsolete("use string identifier")]
	public void submitAchievement(int idAchievement)
	{
		if (!gameCenter)
			return;

        int id = achivementExist(idAchievement);
        
		if (id == -1)
        {
			Debug.LogError("Achievement -" + idAchievement + "- not found");
            return;
        }
        
        if(!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Achievements.unlock(listAchievements[id].idAndroid);
	}
    
    /// <summary>
    /// Unlike the submit methods, this checks neither gameCenter nor sign-in. An unknown id is
    /// logged and returns null.
    /// </summary>
    public PluginProps.Achievement GetAchievment(string idAchievement)
    {
        int id = achivementExist(idAchievement);
        
        if (id == -1)
        {
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
            return null;
        }
        return listAchievements[id];
    }
    
    public void submitAchievementIncrement(string idAchievement, int increment)
    {
        if (!gameCenter)
			return;

        int id = achivementExist(idAchievement);
        
		if (id == -1)
        {
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
        }
        
        if (!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Achievements.increment(listAchievements[id].idAndroid, increment);
	}
    [Obsolete("use string identifier")]
    public void submitAchievementIncrement(int idAchievement, int increment)
    {
        if (!gameCenter)
			return;


        int id = achivementExist(idAchievement);
        
		if (id == -1)
        {
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
        }
        
        if (!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Achievements.increment(listAchievements[id].idAndroid, increment);
	}
	
	private int leaderboardExist(int idLeaderboard)
	{
		if (listLeaderboards.Count <= idLeaderboard)
			return -1;
		return idLeaderboard;
	}
	
	/// <summary>
	/// Same case-sensitive idIOS search as for achievements, applied to listLeaderboards.
	/// </summary>
	private int leaderboardExist(string idLeaderboard)
	{
		for (int i = 0; i < listLeaderboards.Count; i++)
		{
            if (listLeaderboards[i].idIOS.Equals(idLeaderboard))
            {
				return i;
			}
		}
        return -1;
	} 
	
	/// <summary>
	/// A score submitted while signed out is dropped. An unknown leaderboard is logged before
	/// sign-in is checked.
	/// </summary>
	public void submitScore(string idLeaderboard, int score)
	{
        if (!gameCenter)
			return;

        int id = leaderboardExist(idLeaderboard);
        
		if (id == -1)
        {
			Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
			return;
        }
        
        if (!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[id].idAndroid, score);
	}
	[Obsolete("use string identifier")]
	public void submitScore(int idLeaderboard, int score)
	{
        if (!gameCenter)
			return;


        int id = leaderboardExist(idLeaderboard);
        
		if (id == -1)
        {
			Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
			return;
        }
        
        if (!AndroidPlugin.GameServices.isSignedIn())
            return;
        AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[id].idAndroid, score);
	}

    public void showQuests()
    {
        if (!gameCenter)
            return;
        AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
    }
	
	public void showLeaderboardAchievements()
	{
        if (!gameCenter)
			return;
	}

	public void showAchievements()
	{
		AndroidPlugin.GameServices.Achievements.show();
	}
	
	/// <summary>
	/// With exactly one leaderboard, that board opens directly. With zero or several, the list of
	/// all boards opens instead.
	/// </summary>
	public void showLeaderboards()
	{
        if(listLeaderboards.Count == 1)
            AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[0].idAndroid);
        else
            AndroidPlugin.GameServices.Leaderboards.showAll();
	}

	/// <summary>
	/// An unknown id returns silently here, without the log that submitScore writes.
	/// </summary>
	public void showLeaderboard(string id)
	{
		int i = leaderboardExist(id);
		if (i == -1)
			return;
        AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[i].idAndroid);
	}

	public void GPGSLogin()
	{
        AndroidPlugin.GameServices.signIn();
	}

	public void GPGSLogout()
	{
        AndroidPlugin.GameServices.signOut();
	}

	public bool isSignedIn() {
		return AndroidPlugin.GameServices.isSignedIn();
	}


	/// <summary>
	/// The identifier is lowercased to match how products were registered in Awake.
	/// </summary>
	public void showBuyFeature (string featureID, string title, string desc, string developerPayload)
	{
		if(inApp == false)
			return;	
        Debug.Log("showBuyFeature("+featureID.ToLower()+");");
        AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), developerPayload);
	}
	
	public void BuyFeature (string featureID, string devpl)
	{
		if(inApp == false)
			return;
        Debug.Log("BuyFeature("+featureID.ToLower()+");");
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), devpl);
	}
	
	public void restorePurchases()
	{
		if(inApp == false)
			return;
		AndroidPlugin.Inapp.loadPurchaseDetails();
	}
	

	
	
    /// <summary>
    /// The source is the last dot-separated segment of packageName. For example, com.x.game gives
    /// game. A name without dots is used whole, because LastIndexOf returns -1 and Substring then
    /// starts at 0.
    /// </summary>
    public string newsletterURl
	{
		get {
		    	string packageName = getPName();
				string url = "http://m.studio.example/redir.aspx?quid=nl&os=Android&source=" + packageName.Substring(packageName.LastIndexOf(".") + 1);
				return url;
		}
	}
	
	public void showMagmaFacebook()
	{
		showFacebook("000000000000000");
	}
	
	/// <summary>
	/// Opens the page in the Facebook app through the fb scheme when that app is present, otherwise
	/// in the browser.
	/// </summary>
	public void showFacebook(string idPage)
	{
        if (AndroidPlugin.Core.HasFacebookApp())
        {
            Application.OpenURL("fb://page/" + idPage);
		}
        else
        {
            Application.OpenURL("http://www.facebook.com/" + idPage);
		}
	}
	
	public void share(string msg, string subject, string title, string shareURL)
	{
        AndroidPlugin.Core.share(msg, subject, title, shareURL);
	}
	
	
	/// <summary>
	/// Stores the request for OnFinishSaveImageInAlbum, which later sends callbackSIA with this
	/// path to the target.
	/// </summary>
	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
	}
	/// <summary>
	/// The argument is ignored and the stored path is sent instead. Clearing the target makes any
	/// further finish call do nothing until a new request is stored.
	/// </summary>
	void OnFinishSaveImageInAlbum(string n)
	{
		if(targetSIA != null)
			targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		targetSIA = null;
	}
	
	public void cancelAllNotifications()
	{
	}
	
    public void notify(int seconds, string msg)
    {
    }
    
    public void notifyRepeat(int seconds, string msg, PluginProps.CalendarUnit unit)
    {
    }
	
	/// <param name="title"></param>
	/// <param name="url"></param>
	[Obsolete("use Application.openURL")]
    public void showWeb(string title, string url)
    {
        AndroidPlugin.Core.showBrowser(url);
    }
    
    /// <summary>
    /// Writes the whole byte array to app-state slot 0 at once, so every call replaces the same
    /// slot.
    /// </summary>
    public void saveDataForCloud(byte[] data)
    {
		if(cloud == false)
			return;
        AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
	}
	
    [Obsolete("use android compatible API")]
	public void saveBoolForCloudIOS(string key, bool val)
	{
		if(cloud == false)
			return;
	}

	[Obsolete("use android compatible API")]
	public void saveIntForCloudIOS(string key, int val)
	{
		if(cloud == false)
			return;
	}

	[Obsolete("use android compatible API")]
	public void saveFloatForCloudIOS(string key, float val)
	{
		if(cloud == false)
			return;
	}

	[Obsolete("use android compatible API")]
	public void saveStringForCloudIOS(string key, string val)
	{
		if(cloud == false)
			return;
	}


	
	public string getPName()
	{
		return packageName;
	}
	
	/// <summary>
	/// Only successful callbacks (buy true) change anything. A bought or restored type marks the
	/// product paid, and any other type marks it unpaid. Every matching entry is updated, compared
	/// case-insensitively.
	/// </summary>
	void selfInAppTransaction(bool buy,PluginProps.InAppType ty,string identifier)
	{
		foreach(PluginProps.InApp f in listInApp)
		{
			//Pour tous les inApp
			// si c'est le bon id
			PluginProps.InApp _f = f;
			
			if (_f.identifier.ToLower().Equals(identifier.ToLower()))
			{
				
				//Selon le state de d'achat
				if(buy)
				{
					//buy/restored est true
					if(ty == PluginProps.InAppType.InAppBuyed || ty==PluginProps.InAppType.InAppRestored)
						_f.paid = true;
					else
						_f.paid = false;
				}
			}
		}
	}
	/// <summary>
	/// Splits on '/'. For 1/coins, the type is the enum value numbered 1 and the identifier is
	/// coins, and for 2/a/b the identifier is only a. Input without a slash throws
	/// IndexOutOfRangeException, and a non-numeric type throws FormatException.
	/// </summary>
	public void getTypeInApp(string str, out PluginProps.InAppType type, out string identifier)
	{
		string[] tmp = str.Split ('/');
		type = (PluginProps.InAppType)int.Parse (tmp[0]);
		identifier = tmp[1];
	}
	//GPGS Call x_x
	public void transactionOk(string idInApp)
	{
		// InAppTransaction starts with an empty handler and Awake adds selfInAppTransaction, so
		// this check fails only if every handler has been removed.
		if (InAppTransaction != null) {
			PluginProps.InAppType t;
			string identifier;
			getTypeInApp (idInApp, out t, out identifier);
			InAppTransaction (true, t, identifier);
		}
	}
	
	//GPGS Call x_x
	public void transactionNok(string idInApp)
	{
		// Uses the same parsing but reports a failure, which selfInAppTransaction leaves
		// untouched.
		if (InAppTransaction != null) {
			PluginProps.InAppType t;
			string identifier;
			getTypeInApp (idInApp, out t, out identifier);
			InAppTransaction (false, t, identifier);
		}
	}
	
	/// <summary>
	/// Raises the event directly with an already parsed type and identifier.
	/// </summary>
	public void transaction(bool buy, PluginProps.InAppType type, string idInApp)
	{
		if (InAppTransaction != null)
			InAppTransaction(buy, type, idInApp);
	}
	
	/// <summary>
	/// Parses id/price, so coins/0.99 gives id coins and price 0.99. InAppPrice is raised only when
	/// the id matches a listed product, and the loop stops at the first match.
	/// </summary>
	public void retrievePrice(string idInApp)
	{
		string[] t = idInApp.Split('/');
		foreach (PluginProps.InApp i in listInApp)
		{
			if (i.identifier.ToLower() == t[0].ToLower())
			{
				i.price = t[1];
				if (InAppPrice != null)
					InAppPrice(t[0],t[1]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike the single-string form, this raises InAppPrice even when no product matches.
	/// </summary>
	public void retrievePrice(string idInApp, string price)
	{
		foreach (PluginProps.InApp i in listInApp)
		{
			if (i.identifier.ToLower() == idInApp.ToLower())
			{
				i.price = price;
				break;
			}
		}
		if (InAppPrice != null)
			InAppPrice(idInApp, price);
	}
	
	/// <summary>
	/// Returns the stored price of the first case-insensitive match, or null for an unknown
	/// product.
	/// </summary>
	public String getPrice(string idInApp)
	{
		foreach (PluginProps.InApp i in listInApp)
		{
			if (i.identifier.ToLower() == idInApp.ToLower())
			{
				return i.price;
			}
		}
		return null;
	}
	
	
	//DelegatesManager
	public delegate void PluginCloudDelegate(string keyvalue);
	public delegate void PluginDataCloudDelegate(byte[] data);
	public delegate void PluginFinishCloudDelegate();
	
	public event PluginCloudDelegate CloudChange;
	public event PluginFinishCloudDelegate CloudFinish;
	public event PluginDataCloudDelegate CloudData;
	
	/// <summary>
	/// Both transaction and price events start with an empty handler. The cloud events have none,
	/// which is why those are null-checked before use.
	/// </summary>
	public event System.Action<bool, PluginProps.InAppType, string> InAppTransaction = (b, i, t) => {};
	public event System.Action<string, string> InAppPrice = (idApp, price) => {};
	//DelegatesManager
	
	//call on serveur side
	public void changeCloudValue(string keyvalue)
	{
		if (CloudChange != null)
			CloudChange(keyvalue);
	}
	
	//Call on serveur side
	public void finishChangeCloud(string keyvalue)
	{
		// keyvalue is not passed on, because CloudFinish takes no arguments.
		if (CloudFinish != null)
			CloudFinish();
	}
	//Call on serveur side
	public void DataCloud(string data)
	{
		// Base64 is decoded before the byte overload runs, so invalid text throws FormatException
		// and no CloudData handler is called.
		byte[] b = Convert.FromBase64String(data);
		DataCloud (b);
	}
	
	//Call on serveur side
	public void DataCloud(byte[] data)
	{
		if (CloudData != null)
			CloudData(data);
	
	}
	
	public String getCountryCode()
	{
		return AndroidPlugin.Core.getCountry();
	}

	[Obsolete("it's not the job of the plugin")]
	void MMUSIAListOpen(){
		mmusiaIsOpen = true;
	}

	[Obsolete("it's not the job of the plugin")]
	void MMUSIAListClose(){
		mmusiaIsOpen = false;
	}
	/// <summary>
	/// Callback AppOfTheDay
	/// </summary>
	/// <param name="key"></param>
	public void Mmusia_AppOfTheDayReady(string key)
	{
		// The callback is dropped when AppOfTheDayU5.Instance tests false.
		if (AppOfTheDayU5.Instance)
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
	}
	/// <summary>
	/// OnTrack to log in milayer analytics, and open privacy after
	/// </summary>
	public void OnPrivacyTracked()
	{
		// Records the analytics event before opening the policy page. Calling OnPrivacy alone
		// skips the tracking.
		CommonAnalytics.TrackSettingsPrivacyPolicies ();
		OnPrivacy ();
	}
	public void OnPrivacy()
	{
		Application.OpenURL("http://www.studio.example/privacypolicy/");
	}
}
