/*
 * Runs the bonus shop as a persistent singleton. Coin and bonus-count preferences reach their
 * labels through change events. Bonus buttons still locked by LevelTutoLocker are greyed and
 * disabled. Selecting a bonus shows its name and description, and the buy button opens a confirm
 * or not-enough-money popup depending on coins. The active scene decides whether GameManager or
 * UIServ's LvSelectUIManager blocks input and reports panel animation. A finished rewarded video
 * adds 200 coins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class ShopManager:MonoBehaviour
{
    private static ShopManager instance = null;
 	public static ShopManager Instance
 	{
 	  get{return instance;}  
 	}
    public UIServerNix UIServ;
    public bool AnPopupIsOpen = false;

	public Text displayCoins;
	public Text[] displayBonusUse;
	public Text DisplayItemName;
	public Text displayNameBonus;
	public Text displayInfoBonus;
	public RefAudioClip click;
	public RefAudioClip blocked;
	public GameObject[] buttonbonus;

	/// <summary>
	/// Values 0 to 7 index BonusBtn, resNameBonus, resInfoBonus, bonusPrice and bonusCpt. None is
	/// -1 and must not reach those lookups.
	/// </summary>
	public enum EBonusType {None=-1, BBGiga=0, BBGlass, BBIce, Meteores, MeteoresIce, Geyser, Tornade, Thunder};
	public EBonusType selectedBonus = EBonusType.None;
	public EBonusType bonusNeedToShow = EBonusType.None;
	/// <summary>
	/// Bonus selected before the last info-button press. A first info tap on a new bonus only
	/// selects it, and a second tap on the same bonus opens the purchase popup.
	/// </summary>
	private ShopManager.EBonusType lastSelectedBonus = ShopManager.EBonusType.None;

	public Transform[] BonusBtn = new Transform[8];
	public string[] resNameBonus = new string[8];
	public string[] resInfoBonus = new string[8];

    public GameObject FbBtn;

	void Awake()
	{
        DontDestroyOnLoad(gameObject);
        // DontDestroyOnLoad runs first, so a later copy is also kept until this check destroys its
        // component and object. The first instance stays as Instance.
        if((instance!=null)&&(instance!=this))
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        instance = this;
	}
    public string from;

    void Start()
    {
		BBPlayerPref.Instance.Coins.onchange += DisplayCoins;
		BBPlayerPref.Instance.bonusCpt.onchange += DisplayBonusUse;

		DisplayCoins(BBPlayerPref.Instance.Coins.val);
			
		// The onchange handlers cover later changes. This loop fills all eight counters with their
		// current values once at start.
		for(int i=0;i<8;++i)
			DisplayBonusUse(i, BBPlayerPref.Instance.bonusCpt[i]);
    }

	bool checkPanelAnimating()
	{	
        // The scene name selects which controller is asked. Any other scene reports that no panel
        // is animating.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneTuto")
        {
            return GameManager.Instance.checkPanelAnimating();
            
        }
        else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LevelSelector 1")
        {
            return ((Component)UIServ).GetComponent<LvSelectUIManager>().checkPanelAnimating();
            
        }
		return false;
	}

	void btnBusy()
	{
        // Stops the controller's button-state checking and marks it as waiting for an event.
        // startDelayBusy restarts the checking, and the video flow calls it on both of its paths.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneTuto")
        {
            GameManager.Instance.stop_checkButtonState();
            GameManager.Instance.isWaitingForEvent = true;
        }else
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LevelSelector 1")
        {
            ((Component)UIServ).GetComponent<LvSelectUIManager>().stop_checkButtonState();
            ((Component)UIServ).GetComponent<LvSelectUIManager>().isWaitingForEvent = true;
        }
	}
	
	void startDelayBusy()
	{
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneGame" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SceneTuto")
        {
            GameManager.Instance.call_checkButtonState();;
        }else
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LevelSelector 1")
        {
            ((Component)UIServ).GetComponent<LvSelectUIManager>().call_checkButtonState();
        }
	}

	private void DisplayCoins(int value)
	{
		if(displayCoins!=null)
			displayCoins.text = value.ToString();
	}

	private void DisplayBonusUse(int index, int value)
	{
		// UnityEngine.Object's bool conversion skips slots left unassigned or destroyed.
		if(displayBonusUse[index])
			displayBonusUse[index].text = value.ToString();
	}

	public void DisplayBonusInfo(int type)
	{	
		DisplayBonusInfo((ShopManager.EBonusType)type);
	}
	
	void DisplayBonusInfo (EBonusType type)
	{	
        // Clears the Over highlight on every bonus button before lighting only the chosen one.
        foreach(Transform t in BonusBtn)
        {
            t.FindChild("Over").gameObject.SetActive(false);      
        }
		displayNameBonus.text = TextManager.translate[resNameBonus[(int)type]];
		displayInfoBonus.text = TextManager.translate[resInfoBonus[(int)type]];
        BonusBtn[(int)type].FindChild("Over").gameObject.SetActive(true);    
        selectedBonus = type;
	}

	void OnEnable ()
	{
		int i = 0;
        foreach(Transform t in BonusBtn)
		{
			RectTransform child = (RectTransform)t;
			++i;
			// i is incremented first, so bonus k reads LevelTutoLocker[k+1]. For example,
			// BonusBtn[0] (BBGiga) reads entry 1, matching the +1 used in the fallback check
			// below.
			bool valb = BBPlayerPref.Instance.LevelTutoLocker[i];
			Button bb =t.FindChild("BuyThis").GetComponent<Button>();
			child.GetComponent<Button>().interactable = bb.interactable = valb ? true : false;
			t.FindChild("BuyThis").gameObject.SetActive(valb);
            t.FindChild("NbUse").gameObject.SetActive(valb);
			// Locked bonuses are tinted 75% grey at half alpha, on the button and on each direct
			// child that has an Image.
			Color coload = valb ? Color.white : new Color(0.75f,0.75f,0.75f, 0.5f);
			child.GetComponent<Image>().color = coload;
			foreach(Transform c in child)
			{
				if(c.GetComponent<Image>())
					c.GetComponent<Image>().color = coload;
			}
		}
		// Falls back to Meteores when no bonus was requested or the requested one is still locked.
		if(bonusNeedToShow == EBonusType.None || !BBPlayerPref.Instance.LevelTutoLocker[(int)bonusNeedToShow+1])
			bonusNeedToShow = EBonusType.Meteores;
		DisplayBonusInfo(bonusNeedToShow);
		this.lastSelectedBonus = this.bonusNeedToShow;
	}

	public void buyABonus()
	{	
        // The tracked path joins from, the shop prefix and the enum name. For example, an empty
        // from with Geyser selected gives "Shop/Purchase/Geyser".
        PluginScript.Instance.track(string.Concat(new object[] { from + "Shop/Purchase/", this.selectedBonus }));
        BBPlayerPref instance = BBPlayerPref.Instance;
		instance.buyABonus();

	}
	public void openConfirmPopup(bool fromInfoButton = false)
	{
		if(checkPanelAnimating()) return;
		// From the info button, the purchase goes ahead only when the bonus is buyable and was
		// already selected. Otherwise the tap just records the selection. For example, an info tap
		// on Geyser after Meteores sets lastSelectedBonus to Geyser and returns, and a second tap
		// continues.
		if (fromInfoButton && (!this.BonusBtn[(int)this.selectedBonus].FindChild("BuyThis").GetComponent<Button>().interactable || this.lastSelectedBonus != this.selectedBonus))
		{
			this.lastSelectedBonus = this.selectedBonus;
			return;
		}
		if (!fromInfoButton)
		{
			this.lastSelectedBonus = this.selectedBonus;
		}
		ShopManager.Instance.AnPopupIsOpen = true;
		// A balance equal to the price is enough: 100 coins against a price of 100 opens
		// ConfirmPurchase.
		if (BBPlayerPref.Instance.Coins.val >= BBPlayerPref.Instance.bonusPrice[(int)this.selectedBonus])
		{
			if (BBPlayerPref.Instance.Sound.val)
			{
                SoundEventManager.I.PlayMulti(click, 0);
			}
			this.UIServ.ShowPageOver("ConfirmPurchase");
			this.DisplayItemName.text = TextManager.translate[this.resNameBonus[(int)this.selectedBonus]];
		}
		else
		{
			if (BBPlayerPref.Instance.Sound.val)
			{
                SoundEventManager.I.PlayMulti(blocked, 0);
			}
            this.UIServ.ShowPageOver("NeedMoney");
		}
	}
	
	public void closeConfirmPopup()
    {
        ShopManager.Instance.AnPopupIsOpen = false;
            this.UIServ.HidePageOver("ConfirmPurchase");
	}

    void validVideoReward(ShowResult r)
    {
		startDelayBusy();
        PluginScript.Instance.track(string.Concat(new object[] { this.from, "Shop/FreeCoinsVideo/", r }));
        // Only a finished video pays. Coins and MaxCoins both rise by 200, so 150 coins become
        // 350. Other results leave coins unchanged and flag a popup as open.
        if (r == ShowResult.Finished)
        {
            PlayerPreferenceInt coins = BBPlayerPref.Instance.Coins;
            coins.val += 200;
            PlayerPreferenceInt maxCoins = BBPlayerPref.Instance.MaxCoins;
            maxCoins.val += 200;
        }
        else
        {
            ShopManager.Instance.AnPopupIsOpen = true;
		}
    }

    public void clicVidRew()
    {
        // When a video is ready, validVideoReward releases the input block later, so
        // startDelayBusy is not called on this path.
        if (VideoReward.Instance.IsReady())
        {
            PluginScript.Instance.track(this.from + "Shop/FreeCoinsVideo/VideoReady");
            VideoReward.Instance.Show(new System.Action<ShowResult>(this.validVideoReward));
            return;
        }
		startDelayBusy();
        PluginScript.Instance.track(this.from + "Shop/FreeCoinsVideo/NoVideoAvailable");
        ShopManager.Instance.AnPopupIsOpen = true;
        if (LevelSelectorManager.Instance)
        {
            LevelSelectorManager.Instance.btnInAppFromNoVideo.SetActive(false);
        }
        this.UIServ.ShowPageOver("NoVieoAvaible");
    }

        public void clickVideoReward()
        {
        if(checkPanelAnimating()) return;
        if(BBPlayerPref.Instance.Sound.val)
        {
            btnBusy();
            // With sound on, buttons are blocked and clicVidRew runs from the click clip's
            // callback. With sound off, it runs at once.
            SoundEventManager.I.PlayMulti( click, () => this.clicVidRew(), 0);
        }else
        {
            clicVidRew();
        }
        }

       public void OnDestroy()
		{
        // Unsubscribes only while BBPlayerPref.Instance still exists.
        if (BBPlayerPref.Instance)
		{
            BBPlayerPref.Instance.Coins.onchange -= DisplayCoins;
        }
		}
}
