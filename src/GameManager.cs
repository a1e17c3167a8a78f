/*
 * Runs one level from start to result. At Start it records the caged creatures and monsters found
 * in the scene, builds a counter icon for each monster type present and fills the level label.
 * Kill notifications and a LateUpdate poll then decide win or loss, but only once no cage is still
 * moving fast. Either result locks the in-game buttons, waits, shows the end panel, and awards
 * stars, coins, achievements and unlocks through the level and preference singletons. The class
 * also routes UI navigation (Escape, pause, shop entry and return, spell panels, tutorial and
 * rating popups), and Time.timeScale doubles as the pause state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour {
	
	//Singleton
	private static GameManager instance = null;


	/////////////////////////////////////// BB MONSTERS MANAGEMENT ///////////////////////////////////////
	public GameObject SoundManager;


	//La liste de nos caisses dans la scene
	List<BBinScene> CageList = new List<BBinScene>();
	/// <summary>
	/// Indexed in step with CageList: BBCageKilled activates the icon at the dead cage's position,
	/// and only cages whose position is below this array's length can be marked dead.
	/// </summary>
	public GameObject[] CageIconList;
	public int NbMonsterKilled;
	public int NbBonusUsed;
	public RefAudioClip star1;
	public RefAudioClip star2;
	public RefAudioClip star3;
	public RefAudioClip clic;
	public RefAudioClip back;
	public RefAudioClip boxopen;
	public RefAudioClip musicGameOver;

	StartClick sfxClick;
	public AdsSprite[] adsSprites;
	/// <summary>
	/// Cached copy of the last CagesLeft result; every read of CagesLeft rewrites it.
	/// </summary>
	public int DisplayableCage;
	

	/// <summary>
	/// One entry per BBMonster found at Start, typed from the object's name by getTypeByName.
	/// </summary>
	List<BBinScene> MonsterList = new List<BBinScene>();
	/// <summary>
	/// Indexed by EnumBBType value (0 to 4). Slots stay null for types that had no monster at
	/// Start, and slot 0 (Cage) is never filled.
	/// </summary>
	GameObject[] MonsterIconList = new GameObject[5];
	public int DisplayableMonster;

	public GameObject MonsterIcon;
    public RectTransform BBPanel;
    public RectTransform MonsterPanel;
    public Text LvDisplay;
    public Text LvDisplayWin;
    public Text DisplayCoinsReward;
    public Text confirmRetry;

    public Button[] btnsSpellCallers;
    public Button[] btnLockedEndGame;

    /// <summary>
    /// Set by youWin or youLose and never cleared here, so checkEndOfGame stops evaluating after
    /// the first result.
    /// </summary>
    bool isEndOfGame = false;
    public bool canPlay = true;


    MainGameCamera cam;
    public UIServerNix UIServ;

    private static SceneLoader _sceneLoader;
    private static StartClick _startClick;

    /// <summary>
    /// Lazily looked up on first use and cached in a static field; a new lookup happens only while
    /// the cached reference compares equal to null.
    /// </summary>
    public static SceneLoader sceneLoader
    {
        get
        {
            if (_sceneLoader == null)
            {
                _sceneLoader = FindObjectOfType<SceneLoader>();
            }
            return _sceneLoader;
        }
    }

    public static StartClick startClick
    {
        get
        {
            if (_startClick == null)
            {
                _startClick = FindObjectOfType<StartClick>();
            }
            return _startClick;
        }
    }
    public PlayerPreference Ask4RateCpt;

    /// <summary>
    /// Record where the shop was opened from, so that callReturn can send the player back to that
    /// page; every return path clears all four flags.
    /// </summary>
    public bool shopFromIG = false;
    public bool shopFromPause = false;
    public bool shopFromGJ = false;
    public bool shopFromGO = false;

    public RefAudioClip square1;
    public RefAudioClip square2;
    public RefAudioClip square3;
    public RefAudioClip square4;
    public RefAudioClip square5;
    public RefAudioClip square6;
    public RefAudioClip square7;
    public PhysicMaterial bounceMat;
    public Material redGlassMat;
    public Material yellowGlassMat;
    public Material blueGlassMat;
    public GameObject cubeGlassObj;
    public GameObject rectangleGlassObj;
    public GameObject tri111GlassObj;
    public GameObject tri221GlassObj;
    public GameObject tri222GlassObj;
    public GameObject barilGlassObj;
    /// <summary>
    /// Indexed by EnumBBType value, so element 0 matches Cage and is not used for monster icons.
    /// </summary>
    public Sprite[] SpriteEntity = new Sprite[5];

    /// <summary>
    /// True once a check found every cage at rest. LateUpdate then stops polling, and only a kill
    /// notification that finds a moving cage sets it back to false.
    /// </summary>
    bool hasChecked = false;

    /// <summary>
    /// Name of the spell page currently shown over the game, or empty when none is open;
    /// callSpellPanel compares against it to toggle.
    /// </summary>
    string OpenedSpellPanel = string.Empty;
    /// <summary>
    /// 0 until the tutorial panel's first image has been hidden, then 1, at which point the next
    /// press shows GameUI.
    /// </summary>
    int TutoPannelState = 0;

    /// <summary>
    /// True from Disable_InGameButtons until the win or lose panel is shown. While both it and
    /// isEndOfGame are set, callAPanel and callReturn ignore input.
    /// </summary>
    bool endGameAnim = false;
    /// <summary>
    /// While true, checkPanelAnimating reports busy, which blocks panel changes. check_buttonState
    /// clears it after a delay.
    /// </summary>
    public bool isWaitingForEvent = false;

    void Awake()
	{
		// A second manager, for example one present in a newly loaded scene alongside a surviving
		// one, removes its component and GameObject and leaves the static instance unchanged.
		if (instance != null && instance != this)
		{
			Destroy(this);
            Destroy(gameObject);
            Debug.Log("Destroy");
			return;
		}
		
		instance = this;
	}


    /////////////////////////////////////// VARIABLE GLOBALES ///////////////////////////////////////
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Counts cages still alive and stores the result in DisplayableCage as a side effect, so
    /// callers always get a fresh count. An empty list gives 0, which checkEndOfGame treats as a
    /// loss.
    /// </summary>
    public int CagesLeft
    {
        get
        {
            int nb = 0;
            foreach (BBinScene bb in CageList)
            {
                if (bb.isAlive)
                    nb += 1;
            }
            DisplayableCage = nb;
            return nb;
        }
    }
	
	/// <summary>
	/// Same counting as CagesLeft, over MonsterList, storing the result in DisplayableMonster. A
	/// monster whose name matched no type is typed Cage and still counts here.
	/// </summary>
	public int MonstersLeft
    {
        get
        {
            int nb = 0;
			foreach (BBinScene bb in MonsterList)
            {
                if (bb.isAlive)
                    nb += 1;
            }
            DisplayableMonster = nb;
            return nb;
        }
    }

	/// <summary>
	/// Only an exact zero counts as paused, so the 0.001 scale set briefly by resetTimeScale reads
	/// as not paused.
	/// </summary>
	public bool isPause /////SI LE JEU EST EN PAUSE OU NON
	{
		get
		{
			if(Time.timeScale == 0)
				return true;
			else
				return false;
		}
	}





    /////////////////////////////////////////// START /////////////////////////////////////////////
    public void Start ()
	{
        // A negative lvToLoad means no level was chosen, so level 0 is loaded and selected by
        // default.
        if(LevelsManagerPrefab.Instance != null && LevelsManagerPrefab.Instance.lvToLoad < 0)
        {
            LevelsManagerPrefab.Instance.loadALevel(0);
            LevelsManagerPrefab.Instance.lvToLoad = 0;
            Debug.Log("Load default level");
        } 

        sfxClick = GameObject.Find("SoundClick").GetComponent<StartClick>();
        BBGreenInCage[] tmpCage = FindObjectsOfType<BBGreenInCage>();
		// Every cage starts alive and is identified by its Unity instance ID, which BBCageKilled
		// later matches.
		foreach(BBGreenInCage cage in FindObjectsOfType<BBGreenInCage>()){
			CageList.Add(new BBinScene(cage.GetInstanceID(), EnumBBType.Cage ));
		}
            
        BBMonster[] tmpMS = FindObjectsOfType<BBMonster>();
		foreach(BBMonster monster in FindObjectsOfType<BBMonster>()){
			MonsterList.Add(new BBinScene( monster.GetInstanceID(), getTypeByName(monster.name) ));
		}

        int Index = 0;
        // Walks the enum values in order. For each monster type with at least one living monster,
        // it creates an icon showing that type's sprite and a count such as "x3", and stores it in
        // the MonsterIconList slot of the same index.
        foreach (EnumBBType type in System.Enum.GetValues(typeof(EnumBBType)))
        {
            if(type != EnumBBType.Cage && getNbOfMonsterType(type) > 0)
            {
                GameObject tmp = Instantiate(MonsterIcon);
                tmp.GetComponentInChildren<Image>().sprite = SpriteEntity[(int)type];
                tmp.GetComponentInChildren<Text>().text = "x" + getNbOfMonsterType(type);
                tmp.transform.SetParent(MonsterPanel);
                tmp.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                MonsterIconList[(int)type] = tmp;
                Index += 1;
            }
        }

        Rect rect = MonsterPanel.GetComponent<RectTransform>().rect;

        // Reading the properties refreshes the Displayable fields, which CagesLeft and
        // MonstersLeft already do when read.
        DisplayableCage = CagesLeft;
		DisplayableMonster = MonstersLeft;
        // Tutorials show the number from getNumTuto; normal levels show the one-based level
        // number, for example lvToLoad 4 shows ": 5" in place of the "%1s" token. Only the normal
        // branch fills the win label.
        if(LevelsManagerPrefab.Instance.isTuto)
        {
            int nbTuto = getNumTuto();
            LvDisplay.text = TextManager.translate["res_tutorial"] + ": " + nbTuto;
        }
        else
        {
            LvDisplay.text = TextManager.translate["res_level"].Replace("%1s", ": " + (LevelsManagerPrefab.Instance.lvToLoad + 1));
            LvDisplayWin.text = TextManager.translate["res_level"].Replace("%1s", ": " + (LevelsManagerPrefab.Instance.lvToLoad + 1));
        }

        // The analytics path uses the one-based level number padded to four digits, e.g. lvToLoad
        // 4 gives "0005".
        PluginScript.Instance.track("InGame/StartLevel/" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4"));
    }

    /// <summary>
    /// Maps the current level's nbTuto id to the number shown to the player, e.g. id 1 gives 4 and
    /// id 4 gives 1. An unknown id logs an error and yields 0.
    /// </summary>
    int getNumTuto()
    {
        switch(LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto)
        {
            case 1:
                return 4;
            case 2:
                return 7;
            case 3:
                return 6;
            case 4:
                return 1;
            case 5:
                return 2;
            case 6:
                return 3;
            case 7:
                return 5;
            case 8:
                return 8;
            default:
                Debug.LogError("Wrong tuto ID !");
                return 0;
        }
    }
	



	

	

	





    public void Update () {
        // Retries the camera lookup each frame until one is found; tapOnUI does nothing before
        // then.
        if (cam == null)
            cam = GameObject.FindObjectOfType<MainGameCamera>();
        isPressingReturnBtn();
	}



    /// <summary>
    /// Polls for the end of the game after physics and Update have run, until hasChecked says the
    /// cages have settled. The cageMove result here is discarded.
    /// </summary>
    void LateUpdate()
    {
        if (hasChecked)
        {
            return;
        }
        cageMove();
        checkEndOfGame();
    }
	
	/////////////////////////  DEFINITION POUR LA POSITION DES CAGES /////////////////////////

	

	bool cageMove()
	{
		// Finds the cages anew on each call. No cage at all counts as not moving.
		BBCage[] cages = FindObjectsOfType<BBCage>();

		if(cages.Length == 0)
		{
			return false;
		}

		foreach(BBCage cage in cages)
		{
			float vitesse = cage.GetComponent<Rigidbody>().velocity.magnitude;
			// Any single cage faster than 5 units per second is enough to report movement. The
			// first one found returns at once.
			if(vitesse > 5f)
			{
				return true;			
			}
		}
		
		return false;

	}








	





    /// <summary>
    /// Lets the camera know the current touch landed on UI, when the camera has been found.
    /// </summary>
    public void tapOnUI()
    {
        if (cam != null)
            cam.isTapingOnUI = true;
    }



	
	public void callAPanel(string page) 
	{
        // Blocks the request while any panel is still animating or waiting on an event, so two
        // pages never transition at the same time.
        if(checkPanelAnimating())   //Si une page est en train d'être montré ou caché, on ne montre pas l'autre en même temps
        { 
            return;
        }
        if(isEndOfGame && endGameAnim)
        {
            return;
        }


        // Opening the Pause page also freezes time and closes any open spell panel before the page
        // is shown.
        if (page == "Pause")
        {
            activePause();
            PluginScript.Instance.track("InGame/" + page);
        }

        UIServ.ShowPage (page);
	}

	/// <summary>
	/// Called every frame from Update; Escape (also the Android back button in Unity) goes through
	/// the same routing as the on-screen back actions.
	/// </summary>
	void isPressingReturnBtn()
	{
		 if(Input.GetKeyDown(KeyCode.Escape))
		 {
            callReturn();
		 }
	}

	public void activePause()
	{
        // Time scale 0 is the pause state that isPause reads. closeSpellPanel then runs with time
        // already stopped, so it resets the buttons but skips hiding the spell pages.
        Time.timeScale = 0f;
        closeSpellPanel();
    }

	public void unactivePause()
	{
        // Resumes through a coroutine instead of at once, so the game stays at a near-frozen 0.001
        // scale until the coroutine resumes after its yield.
        StartCoroutine(resetTimeScale());
    }

    IEnumerator resetTimeScale()
    {
        Time.timeScale = 0.001f;
        yield return new WaitForSeconds(0f);
        Time.timeScale = 1f;
    }

    public void unactivePauseNow()
    {
        Time.timeScale = 1f;
    }

	public bool checkPanelAnimating()
	{
		// Includes inactive panels in the search, but only active and enabled ones are checked.
		// The GEAnim is read from the panel itself or, when it has none, from its child named
		// "Panel".
		CPanelNix[] panels = UIServ.GetComponentsInChildren<CPanelNix>(true);
		foreach(CPanelNix p in panels){
			if(p.GetComponent<GEAnim>() && p.isActiveAndEnabled){
				if(p.GetComponent<GEAnim>().IsAnimating()){
					Debug.Log("l'animation de "+ p.name + " n'est pas terminée");
					return true;
				}
			}else if(!p.GetComponent<GEAnim>() && p.transform.FindChild("Panel").GetComponent<GEAnim>() && p.isActiveAndEnabled){
				if(p.transform.FindChild("Panel").GetComponent<GEAnim>().IsAnimating()){
					Debug.Log("l'animation de "+ p.name + " n'est pas terminée");
					return true;
				}
			}
		}
        if(isWaitingForEvent)
        {
            return true;
        }
		return false;

	}

	/// <summary>
	/// Routes Escape and back presses by the current page. Shop popups close first, GameUI opens
	/// Pause, and Pause or a shop opened in game resumes play. Other shop entries return to their
	/// origin page. WinPanel goes to the next level or declines the rating popup, LosePanel
	/// retries, and the intro and tutorial pages advance.
	/// </summary>
	public void callReturn()
	{
        if (checkPanelAnimating())   //Si une page est en train d'être montré ou caché, on ne montre pas l'autre en même temps
        {
            return;
        }
        if (isEndOfGame && endGameAnim)
        {
            return;
        }


        // While a shop popup is flagged open, only the first visible popup among purchase
        // confirmation, missing money and no video is closed. The press never leaves the shop.
        if (UIServ._currentPage == "Shop" && ShopManager.Instance.AnPopupIsOpen)
        {
            if (UIServ.transform.FindChild("PopupConfirmPurchase").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("ConfirmPurchase");
                ShopManager.Instance.AnPopupIsOpen = false;
            }

            else if (UIServ.transform.FindChild("PopupNeedMoney").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("NeedMoney");
                ShopManager.Instance.AnPopupIsOpen = false;
            }

            else if (UIServ.transform.FindChild("PopupNoVieoAvaible").gameObject.activeSelf)
            {
                sfxClick.isBack();
                UIServ.HidePageOver("NoVieoAvaible");
                ShopManager.Instance.AnPopupIsOpen = false;
            }
        }
        else if(UIServ._currentPage == "GameUI")
        {
            activePause();
            callAPanel("Pause");
            sfxClick.isClick();
        }
        else if(UIServ._currentPage == "Pause" || (UIServ._currentPage == "Shop" && shopFromIG) )
		{
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            unactivePause();
			callAPanel("GameUI");
            sfxClick.isBack();
        }
        else if (UIServ._currentPage == "Shop" && shopFromPause)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            callAPanel("Pause");
            sfxClick.isBack();
        }
        else if (UIServ._currentPage == "Shop" && shopFromGJ)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            callAPanel("WinPanel");
            if(CagesLeft > 0)   UIServ.ShowPageOver("Star1");
            if (CagesLeft > 1) UIServ.ShowPageOver("Star2");
            if (CagesLeft > 2) UIServ.ShowPageOver("Star3");
            sfxClick.isBack();
        }
        else if (UIServ._currentPage == "Shop" && shopFromGO)
        {
            shopFromIG = shopFromPause = shopFromGJ = shopFromGO = false;
            callAPanel("LosePanel");
            sfxClick.isBack();
        }
        else if (UIServ._currentPage == "Shop" && !shopFromPause && !shopFromIG && !shopFromGJ && !shopFromGO)
        {
            unactivePause();
            callAPanel("GameUI");
            sfxClick.isBack();
        }
		else if(UIServ._currentPage == "WinPanel")
		{
            // When the rating popup is open, back counts as "No", saving the current state of its
            // never-ask toggle.
            if(UIServ.transform.FindChild("Ask4Rate") && UIServ.transform.FindChild("Ask4Rate").gameObject.activeSelf)
            {
                Toggle never_ask = UIServ.transform.FindChild("Ask4Rate").GetChild(0).FindChild("Toggle").GetComponent<Toggle>();
                Ask4RateNo(never_ask);
            }
            else
            {
                nextLevel();
                startClick.isClick();
            }
        }
		else if(UIServ._currentPage == "LosePanel")
		{
            retryLevel();
            startClick.isClick();
        }
        else if(UIServ._currentPage == "SkipIntro")
        {
            sfxClick.isClick();
            SkipIntro();
        }
        else if(UIServ._currentPage == "TutoPannel")
        {
            sfxClick.isClick();
            TutoPannelBtnNext();
        }
        else if(UIServ._currentPage == "ConfirmRetry")
        {
            unactivePause();
            callAPanel("GameUI");
            sfxClick.isBack();
        }
	}


    /// <summary>
    /// Sets the origin flag from the page showing before the shop opens. On the win panel lvToLoad
    /// has already been advanced, so the analytics path uses it without +1 and still names the
    /// level just finished.
    /// </summary>
    public void showShop()
    {
        if (checkPanelAnimating())   //Si une page est en train d'être montré ou caché, on ne montre pas l'autre en même temps
        {
            return;
        }

        if (UIServ._currentPage == "Pause")
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad+1).ToString("D4") + "/Pause/Shop");
            shopFromPause = true;
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/Pause/";
        }
        if (UIServ._currentPage == "WinPanel")
        {
            PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Shop");
            shopFromGJ = true;
            ShopManager.Instance.from = "InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/";
        }
        if (UIServ._currentPage == "LosePanel")
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver/Shop");
            shopFromGO = true;
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver/";
        }

        Debug.Log("show shop : fromIG = " + shopFromIG + " | fromPause = " + shopFromPause + " | fromGJ = " + shopFromGJ + " | fromGO = " + shopFromGO);
        callAPanel("Shop");

        // Tracks the missed spell from SpellBook in the shop's origin path and pauses the game
        // behind the shop.
        if (shopFromIG)
        {
            PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/NoMore" + SpellBook.Instance.missedSpell + "/Shop");
            ShopManager.Instance.from = "InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/NoMore" + SpellBook.Instance.missedSpell + "/";
            activePause();
        }
    }


    /// <summary>
    /// Toggles a spell page: asking for the page already open closes it. Asking for another closes
    /// the current one first, then shows the new page and enlarges its caller button to 1.2. Button
    /// indices 0, 1 and 2 match BonusMeteors, BonusBB and BonusCataclysm.
    /// </summary>
    public void callSpellPanel(string panel)
    {
        if (OpenedSpellPanel != panel)
        {
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(clic);
            }
            closeSpellPanel();
            UIServ.ShowPageOver(panel);
            switch (panel)
            {
                case "BonusMeteors":
                    btnsSpellCallers[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case "BonusBB":
                    btnsSpellCallers[1].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case "BonusCataclysm":
                    btnsSpellCallers[2].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                default:
                    break;
            }
            OpenedSpellPanel = panel;
        }
        else
        {
            closeSpellPanel();
        }
    }

    /// <summary>
    /// Does nothing when no spell page is open, so the back sound plays only on a real close.
    /// </summary>
    public void closeSpellPanel()
    {
        if (OpenedSpellPanel != string.Empty)
        {
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(back);
            }
            // The spell pages are hidden only while time runs; when paused they are left for the
            // pause page to cover, while the buttons are still reset and the open name cleared.
            if (Time.timeScale > 0f)
            {
                UIServ.HidePageOver("BonusMeteors");
                UIServ.HidePageOver("BonusBB");
                UIServ.HidePageOver("BonusCataclysm");
            }
            btnsSpellCallers[0].transform.localScale = new Vector3(1f, 1f, 1f);
            btnsSpellCallers[1].transform.localScale = new Vector3(1f, 1f, 1f);
            btnsSpellCallers[2].transform.localScale = new Vector3(1f, 1f, 1f);
            OpenedSpellPanel = string.Empty;
        }
    }




    public void SkipIntro()
    {
        Camera.main.GetComponent<MainGameCamera>().skipIntro();
    }

    
    
    /// <summary>
    /// With sound on, the other-games action waits for the click sound to finish through its
    /// callback; the achievement counter is incremented either way.
    /// </summary>
    public void callMoreGames()
    {
        if (BBPlayerPref.Instance.Sound.val) {
            SoundEventManager.I.PlayMulti(clic, new Action(moreGames_CB));
        } else {
            moreGames_CB();
        }
        BBAchievments.Instance.games.val += 1;
    }

    private void moreGames_CB()
    {
        PluginUtils.shared.OnOtherGames();
    }

    /// <summary>
    /// First press hides the first tutorial image, and later presses go to GameUI.
    /// </summary>
    public void TutoPannelBtnNext()
    {
        if(TutoPannelState == 0)
        {
            GameObject.Find("TutoPannel").transform.FindChild("Img1").gameObject.SetActive(false);
            TutoPannelState += 1;
        }
        else
        {
            UIServ.ShowPage("GameUI");
        }
    }


    /// <summary>
    /// With sound on, the rating action runs as the click sound's callback. Either way the
    /// never-ask preference takes the toggle's current state and the popup is hidden.
    /// </summary>
    public void Ask4RateYes(Toggle never_ask)
    {
        PluginScript.Instance.track("InGame/GoodJob/Ask4Rate/ClickYes");
        if (BBPlayerPref.Instance.Sound.val)
        {
                SoundEventManager.I.PlayMulti(clic, new Action(PluginUtils.shared.Ask4RateYes));
        }
        else
        {
            PluginUtils.shared.Ask4RateYes();
        }
        PluginUtils.shared.ask4Rate_never.val = never_ask.isOn;     //Ne plus demander ne 2ème fois
        UIServ.HidePageOver("Ask4Rate");

    }

    public void Ask4RateNo(Toggle never_ask)
    {
        sfxClick.isBack();
        PluginScript.Instance.track("InGame/GoodJob/Ask4Rate/ClickNo");
        PluginUtils.shared.Ask4RateNo();
        PluginUtils.shared.ask4Rate_never.val = never_ask.isOn;     //Ne plus demander ne 2ème fois
        UIServ.HidePageOver("Ask4Rate");
    }


    /// <summary>
    /// Leaving the app during active play opens the Pause page. Coming back while an event is
    /// pending starts the delayed clear of isWaitingForEvent.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (canPlay && UIServ._currentPage == "GameUI")
            {
                callAPanel("Pause");
                activePause();
            }
          
        }

        if (!pause)
        {
            if (isWaitingForEvent)
            {
                call_checkButtonState();
            }
        }

    }





	
	/// <summary>
	/// Marks the monster with this instance ID dead and refreshes its type's icon count, crossing
	/// the icon out when none of that type is left, then checks for the end of the game. An unknown
	/// ID changes nothing but the check.
	/// </summary>
	public void BBMonsterKilled(int ID)
	{
        bool found = false;
        for(int i = 0; i < MonsterList.Count && !found; i++)
        {
            BBinScene bb = MonsterList[i];
            if(bb.ID == ID)
            {
                found = true;
                // List elements are struct copies, so the entry is replaced by a dead copy instead
                // of being edited in place.
                MonsterList[i] = new BBinScene(MonsterList[i], false);
                MonsterIconList[(int)MonsterList[i].type].GetComponentInChildren<Text>().text = "x" + getNbOfMonsterType(MonsterList[i].type);
                if (getNbOfMonsterType(MonsterList[i].type) < 1)
                {
                    MonsterIconList[(int)MonsterList[i].type].transform.FindChild("Image").FindChild("Cross").gameObject.SetActive(true);
                }
            }
        }
        checkEndOfGame();
	}

    /// <summary>
    /// Marks the matching cage dead and shows its icon at the same index, then checks for the end
    /// of the game. Only the first match is handled because the loop stops on found.
    /// </summary>
    public void BBCageKilled(int ID)
    {
        bool found = false;
        for(int i = 0; i < CageList.Count && !found; i++)
        {
            if (CageList[i].ID == ID && i < CageIconList.Length)
            {
                found = true;
                CageList[i] = new BBinScene(CageList[i], false);
                CageIconList[i].SetActive(true);
            }
        }
        checkEndOfGame();
    }
	
	/// <summary>
	/// Does nothing after a result. A win needs no living monster, no cage moving and at least one
	/// living cage; a loss needs no living cage. For example, 0 monsters, 2 cages at rest gives a
	/// win with two stars, and if 0 cages are alive the loss is taken even while cages move.
	/// </summary>
	void checkEndOfGame()
	{
		if(!isEndOfGame)
		{
			// Records whether cages are still moving; once they are at rest, LateUpdate stops
			// polling and only kill notifications re-run the check.
			if(cageMove())	//si au moins une des cages bouge, on set le booleen à false
			{
				hasChecked = false;
			}
			else if(!cageMove()) //sinon on le remet à true à la frame d'après
			{
				hasChecked = true;
			}
			
			//si le nombre de cages sur la scène est différent à 0 et que tout le monde est mort et que les caisses ne bougent pas
			int cageLeft = CagesLeft;
			if(MonstersLeft <= 0 && !cageMove() && cageLeft > 0)
			{
                youWin();
                Disable_InGameButtons();
                // Winning with no bonus used adds to the winner achievement.
                if (NbBonusUsed == 0) //METTRE LE ACHIEVMENT WINNER
                {
                    BBAchievments.Instance.winner.val += 1;
                }
            }
			
			if(cageLeft <= 0)
			{
                youLose();          //on a perdu
                Disable_InGameButtons();
                // Losing with no monster killed adds to the looser achievement. youLose adds to it
                // when exactly one was killed, so a loss adds at most once.
                if (NbMonsterKilled == 0) //METTRE LE ACHIEVMENT LOOSER
                {
                    BBAchievments.Instance.looser.val += 1;
                }
			}
		}
	}

    /// <summary>
    /// Starts the end-of-game transition: endGameAnim blocks panel changes until the end panel
    /// appears, and the locked buttons stop accepting input.
    /// </summary>
    void Disable_InGameButtons()
    {
        endGameAnim = true;
        foreach(Button btn in btnLockedEndGame)
        {
            btn.interactable = false;
        }
    }

	/// <summary>
	/// Ends the game as a win, plays the box-open sound, tells every cage to break open, then
	/// starts the delayed win panel.
	/// </summary>
	public void youWin() ////FIN DU JEU
	{
		isEndOfGame = true;
        canPlay = false;

        BBCage[] cages = FindObjectsOfType<BBCage>();

        if (BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.Play(boxopen);
        }
		foreach(BBCage cage in cages)
        {
            cage.ExploseMyPrison();
        }

        StartCoroutine(launchWinPanel());
	}

    public void youLose()
    {
        if(NbMonsterKilled == 1) //METTRE LE ACHIEVMENT LOOSER TYPE 2
        {
            BBAchievments.Instance.looser.val += 1;
        }

        isEndOfGame = true;
        canPlay = false;
        StartCoroutine(launchLosePanel());
    }

    /// <summary>
    /// Plays a duplicate of the clip's configuration after the delay and subscribes a handler that
    /// mutes that duplicate when the win panel is closed, so a pending star sound is cut off.
    /// </summary>
    void runSound(RefAudioClip star,float delay)
    {
        AudioClipConfig gameUi = SoundEventManager.I.findcfg(star).dup();
        SoundEventManager.I.Play(gameUi, delay);
        onCloseWinPanel += () =>
        {
            gameUi.globalMulVolume = 0;
        };
    }

    public void clickQuitWinPanel()
    {
        onCloseWinPanel();
    }

    /// <summary>
    /// Starts as an empty handler so invoking it is safe; launchWinPanel resets it, dropping
    /// handlers left from an earlier win.
    /// </summary>
    public event Action onCloseWinPanel = () => { };

    /// <summary>
    /// Waits 4 seconds of scaled time (none in tutorials), then re-reads CagesLeft. A cage lost
    /// during the wait can turn the win into the loss panel.
    /// </summary>
    IEnumerator launchWinPanel()
    {
        onCloseWinPanel = () => { };
        if(LevelsManagerPrefab.Instance.isTuto)
        {
            yield return new WaitForSeconds(0f);
        }
        else
        {
            yield return new WaitForSeconds(4f);
        }

        if (CagesLeft > 0)
        {

            UIServ.ShowPage("WinPanel");
            endGameAnim = false;

            // lvToLoad is read before it is advanced, so every 20th level index, 19 through 199,
            // adds to the matching world achievement, e.g. index 19 gives world1.
            switch(LevelsManagerPrefab.Instance.lvToLoad)       //ACHIEVMENTS DE WORLDS
            {
                case 19:
                    BBAchievments.Instance.world1.val += 1;
                    break;
                case 39:
                    BBAchievments.Instance.world2.val += 1;
                    break;
                case 59:
                    BBAchievments.Instance.world3.val += 1;
                    break;
                case 79:
                    BBAchievments.Instance.world4.val += 1;
                    break;
                case 99:
                    BBAchievments.Instance.world5.val += 1;
                    break;
                case 119:
                    BBAchievments.Instance.world6.val += 1;
                    break;
                case 139:
                    BBAchievments.Instance.world7.val += 1;
                    break;
                case 159:
                    BBAchievments.Instance.world8.val += 1;
                    break;
                case 179:
                    BBAchievments.Instance.world9.val += 1;
                    break;
                case 199:
                    BBAchievments.Instance.world10.val += 1;
                    break;
            }

            // The rating popup appears once the counter reaches 10, outside tutorials and unless
            // declined for good, and the counter restarts at 0. Every other win adds 1, tutorials
            // included.
            if (Ask4RateCpt.val >= 10 && !PluginUtils.shared.ask4Rate_never.val && !LevelsManagerPrefab.Instance.isTuto)     //si le joueur n'a pas déjà refusé
            {
                PluginScript.Instance.track("InGame/GoodJob/Ask4Rate");
                UIServ.ShowPageOver("Ask4Rate");
                Ask4RateCpt.val = 0;
            }
            else
            {
                Ask4RateCpt.val += 1;
            }
            // Stops the camera's in-game UI updates for the end screen.
            Camera.main.GetComponent<MainGameCamera>().UpdateState = 3f;             //l'UI n'est plus update a la fin de la partie
            // Skipped on the last level, whose index + 1 equals the level count. Otherwise the
            // stars and the next level's unlock are saved only when this result beats the stored
            // star count, e.g. 3 cages over a stored 2.
            if (LevelsManagerPrefab.Instance.lvToLoad + 1 != LevelsManagerPrefab.Instance.LevelList.Count)   //Si ce n'est pas le dernier level, on déblocke le niveau suivant
            {
                int Lv = LevelsManagerPrefab.Instance.lvToLoad;
                if (CagesLeft > BBPlayerPref.Instance.starPerLevel[Lv] && !LevelsManagerPrefab.Instance.isTuto)
                {
                    LevelsManagerPrefab.Instance.LevelList[Lv].nbStar = CagesLeft;
                    BBPlayerPref.Instance.starPerLevel[Lv] = CagesLeft;
                    LevelsManagerPrefab.Instance.LevelList[Lv + 1].isLocked = false;
                }
            }
            // Normal levels advance lvToLoad to the next index, which later code (nextLevel,
            // showShop, analytics, retryLevelAfterWin) relies on. The reward is 100 coins per
            // living cage, e.g. 3 cages gives 300, added to both totals and counted up on screen.
            if (!LevelsManagerPrefab.Instance.isTuto)
            {
                LevelsManagerPrefab.Instance.lvToLoad += 1;
                BBPlayerPref.Instance.Coins.val += (CagesLeft * 100);
                BBPlayerPref.Instance.MaxCoins.val += (CagesLeft * 100);
                StartCoroutine(CoinsRewardAnim(0, (CagesLeft * 100)));  //Affichage du nb de coins
            }
            else
            {
                // Tutorials unlock the locker entry at their nbTuto id and grant 3 uses of the
                // tested bonus when its counter still holds the default value.
                int idTuto = LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto;
                int nbTuto = getNumTuto();
                PluginScript.Instance.track("InGame/Tutorial" + nbTuto.ToString("D2") + "/GoodJob");
                BBPlayerPref.Instance.LevelTutoLocker[idTuto] = true;    //Déverrouillage du prochain tuto ou du prochain monde
                if (BBPlayerPref.Instance.bonusCpt[((int)TutoManager.Instance.BonusToTest)] == BBPlayerPref.Instance.bonusCpt.defaultValue)
                {
                    int NotAttributed = 3;
                    if (BBPlayerPref.Instance.bonusCpt[((int)TutoManager.Instance.BonusToTest)] == BBPlayerPref.Instance.bonusCpt.defaultValue)
                        BBPlayerPref.Instance.bonusCpt[((int)TutoManager.Instance.BonusToTest)] += NotAttributed;
                }
            }

            // One star overlay and one bbsaved achievement step per living cage, up to three. The
            // third star also adds to the star achievement. Tutorials show no stars.
            if(CagesLeft > 0 && !LevelsManagerPrefab.Instance.isTuto)
            {
                if(BBPlayerPref.Instance.Sound.val)
                {
                    runSound(star1, 1.0f);
                }
                UIServ.ShowPageOver("Star1");
				BBAchievments.Instance.bbsaved.val += 1;
            }
            if (CagesLeft > 1 && !LevelsManagerPrefab.Instance.isTuto)
            {
                // With exactly two cages the second star plays the star3 clip directly at 1.6 s,
                // not through runSound. With three it plays star2 at 1.6 s and star3 follows at 2
                // s.
                if (CagesLeft > 2)
                {
                    if (BBPlayerPref.Instance.Sound.val)
                    {
                        runSound(star2, 1.6f);
                    }
                }
                else
                {
                    if (BBPlayerPref.Instance.Sound.val)
                    {
                        SoundEventManager.I.Play(star3, 1.6f);   //si on ajoute un troisième bbvivante, on joue pas le son 2, sinon on orrait le deuxième son encore si le joueur passe à l'etoile d'après vite
                    }
                }
                UIServ.ShowPageOver("Star2");
				BBAchievments.Instance.bbsaved.val += 1;
            }
            if (CagesLeft > 2 && !LevelsManagerPrefab.Instance.isTuto)
            {
                if(BBPlayerPref.Instance.Sound.val)
                {
                    runSound(star3, 2f);
                }
                UIServ.ShowPageOver("Star3");
                BBAchievments.Instance.star.val += 1;
				BBAchievments.Instance.bbsaved.val += 1;
            }

            if (!LevelsManagerPrefab.Instance.isTuto)
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/" + CagesLeft + "stars");
        }
        else
        {
            StartCoroutine(launchLosePanel());
        }
    }

    /// <summary>
    /// Waits 1 second of scaled time, then starts the looping game-over music when sound is on and
    /// shows the loss panel, which ends the endGameAnim block.
    /// </summary>
    IEnumerator launchLosePanel()
    {
        yield return new WaitForSeconds(1f);

        if(BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.PlayLoop(musicGameOver);
        }
        UIServ.ShowPage ("LosePanel");
        endGameAnim = false;
        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GameOver");
        Camera.main.GetComponent<MainGameCamera>().UpdateState = 3f;             //l'UI n'est plus update a la fin de la partie
    }

    


    /// <summary>
    /// Counts the displayed reward up from 0 in steps of 10. It waits 0.5 s before the first value
    /// and 0.05 s between the others, and it starts a new coroutine for each step. It stops once
    /// the shown value reaches max, e.g. max 300 shows 31 values ending at "+ 300".
    /// </summary>
    IEnumerator CoinsRewardAnim(int coins, int max)
    {
        if (coins == 0)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.05f);
        }
        DisplayCoinsReward.text = "+ " + coins;

        if (coins < max)
        {
            StartCoroutine(CoinsRewardAnim(coins + 10, max));
        }
    }

    public void nextLevel()
    {
        // lvToLoad already indexes the next level here, so lvToLoad + 1 is that level's one-based
        // number. The first 20 levels, or all of them once unlocked, load directly if they exist;
        // otherwise the level selector opens.
        if ((LevelsManagerPrefab.Instance.lvToLoad + 1 <= 20 || BBPlayerPref.Instance.allLevelsUnlock.val)     //si le prochain level est forcement déverouillé
            && LevelsManagerPrefab.Instance.lvToLoad + 1 <= LevelsManagerPrefab.Instance.LevelList.Count)
        {
            sceneLoader.letsLoadScene("SceneGame");
        }
        else    //Sinon on rebascule sur la scene de choix des niveaux pour débloquer la video ou attendre que ça se repasse d'une journée
        {
			// A number beyond the level count means the finished level was the last one, which is
			// tracked separately from a level that is still locked.
			if (LevelsManagerPrefab.Instance.lvToLoad + 1 <= LevelsManagerPrefab.Instance.LevelList.Count)
            {
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next/LockedByVideo");
            }
            else
            {
                PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next/IsLastLevel");
            }
            sceneLoader.letsLoadScene("LevelSelector 1");
        }
    }


    /// <summary>
    /// Pauses first, then asks for the ConfirmRetry page; callAPanel can still drop the request
    /// while a panel animates, leaving the game paused.
    /// </summary>
    public void showConfirmRetry()
    {
        activePause();
        string level_name = TextManager.translate["res_level"].Replace(" %1s", string.Empty).ToLower();
        if(SceneManager.GetActiveScene().name == "SceneTuto")
        {
            level_name = TextManager.translate["res_tutorial"].ToLower();
        }
        callAPanel("ConfirmRetry");
        sfxClick.isClick();
    }

    /// <summary>
    /// Marks the game scene for reload and goes through the Loading scene. On the loss panel the
    /// looping game-over music is stopped first and the path gets "/GameOver".
    /// </summary>
    public void retryLevel()
    {
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
        string page_name = string.Empty;
        if (UIServ._currentPage == "LosePanel")
        {
            page_name = "/GameOver";
            if (SoundEventManager.I.findcfg(musicGameOver).isPlaying)
            {
                SoundEventManager.I.StopLoopNow(musicGameOver);
            }
        }
        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + page_name + "/Retry");
        SceneManager.LoadScene("Loading");
    }

    public void retryLevelAfterWin()
    {
        // Undoes the advance made on winning, so the same level loads again.
        LevelsManagerPrefab.Instance.lvToLoad--;
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
        PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/GoodJob/Retry");
        SceneManager.LoadScene("Loading");
    }

    public void retryThisTutoLevel()
    {
        BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
        string page_name = string.Empty;
        if(UIServ._currentPage == "WinPanel")
        {
            page_name = "/GoodJob";
        }
        // Tutorial retries restore normal speed before leaving, since the win or pause state may
        // have left time altered.
        if(Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
        PluginScript.Instance.track("InGame/Tutorial" + getNumTuto().ToString("D2") + page_name + "/Retry");
        SceneManager.LoadScene("Loading");
    }

	
	/// <summary>
	/// Checks name fragments in a fixed order, so a name with both "Cube" and "Triangle" is typed
	/// Cube. Any other name falls back to Cage, which gets no icon in Start.
	/// </summary>
	EnumBBType getTypeByName(string name)
	{
		if(name.Contains("Cube"))
		{
			return EnumBBType.Cube;
		}
		else if(name.Contains("Rectangle"))
		{
			return EnumBBType.Rectangle;
		}
		else if(name.Contains("Triangle"))
		{
			return EnumBBType.Triangle;
		}
		else if(name.Contains("Baril"))
		{
			return EnumBBType.Baril;
		}
		else
		{
			return EnumBBType.Cage;
		}
	}
	
	/// <summary>
	/// Counts living monsters of one type; used for the icon text and to decide when a type's icon
	/// is crossed out.
	/// </summary>
	int getNbOfMonsterType(EnumBBType type)
	{
		int nb = 0;
		foreach (BBinScene monster in MonsterList)
		{
			if(monster.isAlive && monster.type == type)
				nb++;
		}
		return nb;
    }


    public void call_checkButtonState()
    {
        // Started by name so that stop_checkButtonState can stop it by the same name; Unity stops
        // string-started coroutines only this way.
        StartCoroutine("check_buttonState", 0.5f);
    }

    public void stop_checkButtonState()
    {
        StopCoroutine("check_buttonState");
    }

    /// <summary>
    /// Clears isWaitingForEvent after the delay. While paused it counts real seconds, because
    /// scaled WaitForSeconds would not elapse with time at 0.
    /// </summary>
    IEnumerator check_buttonState(float delay)
    {
        if(Time.timeScale != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        else
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
        if (isWaitingForEvent)
        {
            isWaitingForEvent = false;
        }
    }

    /// <summary>
    /// Per-object record keyed by Unity instance ID. Entries are replaced by whole copies through
    /// the second constructor, never edited in place.
    /// </summary>
    struct BBinScene
    {
        public bool isAlive;
        public int ID;
        public EnumBBType type;

        /// <summary>
        /// New records start alive; the type defaults to Cage, which is how cage entries are
        /// created.
        /// </summary>
        public BBinScene(int id, EnumBBType t = EnumBBType.Cage)
        {
            isAlive = true;
            ID = id;
            type = t;
        }

        public BBinScene(BBinScene other, bool alive)
        {
            isAlive = alive;
            ID = other.ID;
            type = other.type;
        }
    }

    /// <summary>
    /// Values double as indices into MonsterIconList and SpriteEntity, so they must stay 0 to 4 in
    /// this order.
    /// </summary>
    enum EnumBBType
    {
        Cage = 0,
        Cube = 1,
        Rectangle = 2,
        Triangle = 3,
        Baril = 4,
    }
}
