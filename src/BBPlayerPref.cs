/*
 * Keeps settings, coins, bonus stock and level progress in one object that survives scene loads
 * and is reached through Instance. The first copy to wake registers itself, sets the in-app
 * purchase flag on, hides every ad sprite and hides them again whenever that flag changes. Later
 * copies destroy themselves. buyABonus charges coins for the bonus selected in ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BBPlayerPref : MonoBehaviour
{
    public PlayerPreferenceBool Sound;
    public PlayerPreferenceBool Music;
    public PlayerPreference Coins;
    public PlayerPreference MaxCoins;
    public PlayerPreference Nb_useBonus;
    public PlayerPreference Nb_Purchase;

    public PlayerPreferenceArrayInt bonusCpt;
    public int[] bonusPrice = new int[8];

    public PlayerPreferenceBool allLevelsUnlock;
    public PlayerPreferenceArrayInt starPerLevel;
    public PlayerPreferenceArrayBool LevelTutoLocker;

    //audio
    public RefAudioClip buy;
    public RefAudioClip blocked;
    public RefAudioClip victory;
    public RefAudioClip twister;

    public static bool firstLaunch = true;


    public enum enumSceneToLoad
    {
        None = 0,
        levelSelector,
        cinematic1,
        cinematic2,
        cinematic3,
        tuto,
        game,

    }
    public enumSceneToLoad sceneNeedToLoad = enumSceneToLoad.None;

    public PlayerPreferenceBool pref_buyInApp;

    /// <summary>
    /// Falls back to a scene search if no copy has registered yet, e.g. when read before Awake, and
    /// returns null if there is none.
    /// </summary>
    public static BBPlayerPref Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<BBPlayerPref>();
            }

            return instance;
        }
    }

    static BBPlayerPref instance;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // A second copy, e.g. one in a reloaded scene, removes itself so the first stays the only
        // instance.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            instance = this;

            // The flag is set true on every start, so the call below hides the ads before the
            // change handler is attached.
            pref_buyInApp.val = true;
            check_RemoveAllPubs(pref_buyInApp.val);

            pref_buyInApp.onchange += check_RemoveAllPubs;

        }
    }

    void OnDestroy()
    {
        pref_buyInApp.onchange -= check_RemoveAllPubs;
    }
    public void check_RemoveAllPubs(bool inAppBuyed)
    {
        if (inAppBuyed)
        {
            //get all the adssPrite with their mehtod
            AdsSprite[] sprites = FindObjectsOfType<AdsSprite>();

            if (sprites.Length == 0)
                return;
            for (int i = 0; i < sprites.Length; i++)
            {

                sprites[i].declancherPub = false;
                //Remove the mesh not the collider
                sprites[i].GetComponent<Image>().enabled = false;
                //call the plugin to hide pub sprite
                PluginScript.Instance.hidePub(sprites[i].indexPubPluginScript);
            }
        }
    }

    /// <summary>
    /// Applies the same hiding steps as check_RemoveAllPubs, but to one given sprite.
    /// </summary>
    public void check_RemovePub(bool inAppBuyed, AdsSprite adsSprite)
    {
        if (inAppBuyed)
        {

            adsSprite.declancherPub = false;
            //Remove the mesh not the collider
            adsSprite.GetComponent<Image>().enabled = false;
            //call the plugin to hide pub sprite
            PluginScript.Instance.hidePub(adsSprite.indexPubPluginScript);

        }
    }

    public void buyABonus()
    {
        // The enum value of the selected bonus is the index into both bonusPrice and bonusCpt.
        int selectedBonus = (int)ShopManager.Instance.selectedBonus;

        int priceBonus = bonusPrice[selectedBonus];
        //we check if the bonus is iddly
        if (bonusCpt[selectedBonus] < 0)
        {
            bonusCpt[selectedBonus] = 0;
            if (Instance.Sound.val)
                SoundEventManager.I.PlayMulti(blocked, 0);
        }
        // e.g. with 100 coins and a price of 30, the count rises by one, coins drop to 70 and the
        // purchase total rises by one; with 20 coins nothing changes.
        if (Coins.val >= priceBonus) //we check if we have enough money
        {
            bonusCpt[selectedBonus]++;
            Coins.val -= priceBonus;
            Nb_Purchase.val += 1;
            if (Instance.Sound.val)
                SoundEventManager.I.PlayMulti(buy, 0);
        }

    }

    public void ResetTuto()
    {
        // Clears the tutorial locks at indices 1 to 8; index 0 is left as it is.
        for (short i = 1; i <= 8; i++)
        {
            Instance.LevelTutoLocker[i] = false;
        }
    }

    public void ResetUnlock()
    {
        Instance.allLevelsUnlock.val = false;
    }


}
