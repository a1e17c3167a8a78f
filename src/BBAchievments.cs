using UnityEngine;

/// <summary>
/// Saved achievement counters, raised by the game (val += 1) and watched by AchievmentPlayerPref
/// through ScriptFieldIntObservable. Kept across scene loads as a single instance.
/// </summary>
public class BBAchievments : MonoBehaviour
{
	public PlayerPreferenceInt world1 = new PlayerPreferenceInt("ach_world1", 0);
	public PlayerPreferenceInt world2 = new PlayerPreferenceInt("ach_world2", 0);
	public PlayerPreferenceInt world3 = new PlayerPreferenceInt("ach_world3", 0);
	public PlayerPreferenceInt world4 = new PlayerPreferenceInt("ach_world4", 0);
	public PlayerPreferenceInt world5 = new PlayerPreferenceInt("ach_world5", 0);
	public PlayerPreferenceInt world6 = new PlayerPreferenceInt("ach_world6", 0);
	public PlayerPreferenceInt world7 = new PlayerPreferenceInt("ach_world7", 0);
	public PlayerPreferenceInt world8 = new PlayerPreferenceInt("ach_world8", 0);
	public PlayerPreferenceInt world9 = new PlayerPreferenceInt("ach_world9", 0);
	public PlayerPreferenceInt world10 = new PlayerPreferenceInt("ach_world10", 0);
	public PlayerPreferenceInt bbsaved = new PlayerPreferenceInt("ach_bbsaved", 0);
	public PlayerPreferenceInt star = new PlayerPreferenceInt("ach_star", 0);
	public PlayerPreferenceInt winner = new PlayerPreferenceInt("ach_winner", 0);
	public PlayerPreferenceInt looser = new PlayerPreferenceInt("ach_looser", 0);
	public PlayerPreferenceInt games = new PlayerPreferenceInt("ach_games", 0);
	public PlayerPreferenceInt news = new PlayerPreferenceInt("ach_news", 0);
	public PlayerPreferenceInt social = new PlayerPreferenceInt("ach_social", 0);
	public PlayerPreferenceInt share = new PlayerPreferenceInt("ach_share", 0);
	public PlayerPreferenceInt bblaunched = new PlayerPreferenceInt("ach_bblaunched", 0);

	private static BBAchievments instance;

	/// <summary>
	/// Falls back to a scene search before Awake has run; null when no instance exists.
	/// </summary>
	public static BBAchievments Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<BBAchievments>();
			return instance;
		}
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Only a root object can be kept; under a kept root it survives with its root.
		if (!transform.parent)
			DontDestroyOnLoad(gameObject);
	}
}
