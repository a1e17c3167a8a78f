using UnityEngine;

// The menus' buttons to the store, services and links; each hands on to PluginScript.
public class PluginUtils : MonoBehaviour
{
	private static PluginUtils i;

	public static PluginUtils shared
	{
		get {
			if (i == null)
				i = FindObjectOfType<PluginUtils>();
			return i;
		}
	}

	// Set when the player ticks "never ask again" on the rating prompt.
	public PlayerPreferenceBool ask4Rate_never = new PlayerPreferenceBool("ask4Rate_never", false);

	[Space(10)]
	public string shareMessage;
	public string shareSubject;
	public string shareTitle;

	void Awake()
	{
		i = this;
	}

	// Opens the game's page in the store (Android: idApp is the store id).
	public void Ask4RateYes()
	{
		PluginScript.Instance.openItunes("market://details?id=" + PluginScript.Instance.idApp);
	}

	// The player declined: nothing to open, the caller closes the prompt.
	public void Ask4RateNo()
	{
	}

	public void OnOtherGames()
	{
		PluginScript.Instance.showOtherGames();
	}

	public void OnNewsletter()
	{
		Application.OpenURL(PluginScript.Instance.newsletterURl);
	}

	public void OnShare()
	{
		PluginScript.Instance.share(shareMessage, shareSubject, shareTitle, PluginScript.Instance.googlshare);
	}

	public void OnPrivacy()
	{
		PluginScript.Instance.OnPrivacyTracked();
	}

	public void LoadAchievments()
	{
		PluginScript.Instance.showAchievements();
	}

	public void LoadLeaderboards()
	{
		PluginScript.Instance.showLeaderboards();
	}

	public void PlayServicesLogin()
	{
		PluginScript.Instance.GPGSLogin();
	}

	public void PlayServicesLogout()
	{
		PluginScript.Instance.GPGSLogout();
	}
}
