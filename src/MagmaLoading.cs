using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Splash screen: fades the logo in, then loads the chosen scene asynchronously, and fades out and
/// destroys itself once loading is done.
/// </summary>
public class MagmaLoading : MonoBehaviour {
    #region Editor Settings 

    [Header("Settings")]

    // Setting dislay intro scene after x launch
    public int displayIntroSceneAfterXLaunch;

    [Space(10)]
    private int SceneToLoadIndex = 1;
    private int MainGameSceneIndex= 2;
    private int IntroSceneIndex = 1;

    // fade dureation
    private float duration = 1.5f;

    [Header("Touch and I break your legs")]

    public RawImage back;

    public Image mainLogo;

    // store async
    private AsyncOperation asyncOp;

    // track state
    private bool startedFadeOut;

    #endregion

    #region Lifecycle

    // just before all bullsh*t
    void Awake () {
        // check for amazon if yes disable the intro
        if (CheckAmazon.isAmazon())
        {
            SceneToLoadIndex = MainGameSceneIndex;
        }
        else
        {
            // The count is read before Start increments it, so it equals the number of earlier
            // launches; with 0 the intro shows on every launch.
            if (getlaunchCount() >= displayIntroSceneAfterXLaunch)
            {
                SceneToLoadIndex = IntroSceneIndex;
            }
            else
            {
                SceneToLoadIndex = MainGameSceneIndex;
            }
        }

        checkScreenRotation();
        
    }

    // Use this for initialization
	void Start ()
    {
	    //Add one to PlayerPrefs launch count
        launchCountIncrement();

        // start fading
        StartCoroutine(startFade(true));

        checkScreenRotation();
    }

    private void launchCountIncrement()
    {
        // Saved immediately so the count survives a crash or kill during loading.
        PlayerPrefs.SetInt("MMUSIA_PreHomeCount", getlaunchCount() + 1);
        PlayerPrefs.Save();
    }

    private int getlaunchCount()
    {
        return PlayerPrefs.GetInt("MMUSIA_PreHomeCount", 0);
    }

    // Update is called once per frame
	void Update () {

        // isDone means everything is loaded and we can switch
	    if (asyncOp != null && 
            asyncOp.isDone && 
            !startedFadeOut)
        {
            // Set before starting the coroutine so Update launches the fade-out only once while
            // isDone stays true.
            startedFadeOut = true;

            // fade out 
            // call fadeout when we have loaded
            StartCoroutine(startFade(false));
        }
	}

    #endregion

    #region Methods

    public IEnumerator startFade(bool fadeIn)
    {
        // measure clock when we started
        float timeStart = Time.time;

        // The loop can end before percent reaches 1, so the last frame may not be exactly fully
        // faded in or out.
        while (Time.time < timeStart + duration)
        {
            // calculate from time points how far from the start is we
            float percent = (Time.time - timeStart) / duration;
            
            // convert percent to fading - this might seems difficult but in reality is not
            float fade = (fadeIn) ? percent : 1-percent;

            // The background stays opaque while fading in and only fades together with the logo on
            // the way out.
            if (!fadeIn)
            {
                back.color = new Color(1, 1, 1, fade);
            }

            mainLogo.color = new Color(1, 1, 1, fade);

            yield return null;
        }

        // perform some action
        if(fadeIn)
        {
            // Loading begins only after the fade-in ends, so the logo is fully shown for at least
            // duration seconds.
            asyncOp = Application.LoadLevelAsync(SceneToLoadIndex);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void checkScreenRotation()
    {
      
    }
    #endregion
}
