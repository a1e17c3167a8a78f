// Stand-in of the device's native bridge (the Android plug-in: store, game services, ads,
// cross-promotion, cloud app state). It records what the game sends it in public lists a test can
// read, logs a line for each call that would put something on the phone's screen, and answers as a
// plain device would: not Amazon, no Facebook app, the store sends no purchase, restore or price;
// each rewarded video asked for loads (blank) and is reported loaded on a later frame, a shown one
// ends Finished on a later frame and the next one loads; sign-in succeeds, unless a sign-out comes
// before its answer. Answers go through the EventHandler given to Core.Initialize, or by message
// to the plug-in's object, as Unity's UnitySendMessage: after Initialize, the cross-promotion's app
// of the day (a placeholder app); after a sign-in, the saved game of key 0. The account's saved
// games are kept in AppState.path in the working folder. Calls marked "test's call" are what a
// test uses to play the device's part; the game never calls them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

public static class AndroidPlugin
{
	// The native side's callbacks; the game gives a subclass of it to Core.Initialize.
	public class EventHandler
	{
		public EventHandler()
		{
		}
		public virtual void onSignInSucceeded() {}
		public virtual void onSignInFailed() {}
		public virtual void onSignInCanceled() {}
		public virtual void onAchievementsLoaded(Dictionary<string, int> steps) {}
		public virtual void onVideoLoaded(int index) {}
		public virtual void onVideoEnded(int index, ShowResult result) {}
	}

	// Runs the device's answers on a later frame than the call that asked for them.
	class Answers : MonoBehaviour
	{
		void Update()
		{
			int n = queue.Count;
			for (int i = 0; i < n && queue.Count > 0; i++)
			{
				var a = queue[0];
				if (a.frame >= Time.frameCount)
					break;
				queue.RemoveAt(0);
				a.call();
			}
		}
	}

	static readonly List<(int frame, Action call)> queue = new List<(int frame, Action call)>();
	static Answers answers;

	static void Later(Action call)
	{
		if (answers == null)
		{
			var go = new GameObject("AndroidPlugin");
			go.hideFlags = HideFlags.HideAndDontSave;
			UnityEngine.Object.DontDestroyOnLoad(go);
			answers = go.AddComponent<Answers>();
		}
		queue.Add((Time.frameCount, call));
	}

	// UnitySendMessage: the phone's plug-in calls a method of the plug-in's object by name.
	static void SendMessage(string method, string arg)
	{
		GameObject go = GameObject.Find("Plugin");
		if (go != null)
			go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	// Clears everything recorded and every pending answer.
	public static void Reset()
	{
		queue.Clear();
		Core.Reset();
		Inapp.Reset();
		GameServices.Reset();
		Adskit.Reset();
		Mmusia.Reset();
	}

	public static class Core
	{
		public static EventHandler handler;
		static bool amazon;
		public static readonly List<(string msg, string subject, string title, string url)> shares = new List<(string, string, string, string)>();

		// Test's call: plays an Amazon device.
		public static void SetAmazon(bool isAmazon) { amazon = isAmazon; }

		public static void Initialize(EventHandler eventHandler)
		{
			handler = eventHandler;
			Later(() => SendMessage("Mmusia_AppOfTheDayReady", "com.company.appoftheday"));
		}
		public static bool IsAmazon() { return amazon; }
		public static bool HasFacebookApp() { return false; }

		// The screen's density relative to the given context density (160 dpi is Android's 1x).
		public static float dpi(float context) { return Screen.dpi / context; }

		public static void share(string msg, string subject, string title, string url)
		{
			shares.Add((msg, subject, title, url));
			Debug.Log("device: share sheet: " + msg + " " + url);
		}

		public static void showBrowser(string url) { Debug.Log("device: browser: " + url); }

		// The country of the machine's locale; "" when the locale names none (as Android's Locale).
		public static string getCountry()
		{
			string r = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
			return r == "IV" ? "" : r;
		}

		internal static void Reset()
		{
			handler = null;
			amazon = false;
			shares.Clear();
		}
	}

	public static class Inapp
	{
		public static readonly List<string> products = new List<string>();
		public static int productDetailsRequests;
		public static int purchaseDetailsRequests;

		public static void addProduct(string productId) { products.Add(productId); }
		// The store answers nothing: no price comes back.
		public static void loadProductDetails() { productDetailsRequests++; }
		// The store answers unpaid: no transaction comes back.
		public static void purchaseItem(string productId, string developerPayload) { Debug.Log("device: store: buy " + productId); }
		// Restoring finds nothing bought.
		public static void loadPurchaseDetails() { purchaseDetailsRequests++; Debug.Log("device: store: restore purchases"); }

		internal static void Reset()
		{
			products.Clear();
			productDetailsRequests = 0;
			purchaseDetailsRequests = 0;
		}
	}

	public static class GameServices
	{
		static bool signedIn;
		static int signOuts;
		public static int signInRequests;

		public static bool isSignedIn() { return signedIn; }

		// A sign-out before the answer cancels the sign-in.
		public static void signIn()
		{
			signInRequests++;
			int outs = signOuts;
			Later(() => {
				if (outs != signOuts)
					return;
				signedIn = true;
				if (Core.handler != null)
					Core.handler.onSignInSucceeded();
				Later(() => {
					byte[] record;
					if (AppState.data.TryGetValue(0, out record) && record.Length > 0)
						SendMessage("DataCloud", Convert.ToBase64String(record));
				});
			});
		}

		public static void signOut() { signedIn = false; signOuts++; }

		public static class Achievements
		{
			public static readonly List<string> unlocked = new List<string>();
			public static readonly Dictionary<string, int> steps = new Dictionary<string, int>();
			public static int shown;

			public static void unlock(string id) { unlocked.Add(id); }

			public static void increment(string id, int steps)
			{
				int v;
				Achievements.steps.TryGetValue(id, out v);
				Achievements.steps[id] = v + steps;
			}

			public static void show() { shown++; Debug.Log("device: achievements"); }

			// Reports the steps recorded so far on a later frame.
			public static void load()
			{
				Later(() => {
					if (Core.handler != null)
						Core.handler.onAchievementsLoaded(new Dictionary<string, int>(steps));
				});
			}
		}

		public static class Leaderboards
		{
			public static readonly List<(string id, int score)> scores = new List<(string, int)>();
			public static readonly List<string> shown = new List<string>();

			public static void submitScore(string id, int score) { scores.Add((id, score)); }
			public static void show(string id) { shown.Add(id); Debug.Log("device: leaderboard " + id); }
			public static void showAll() { Debug.Log("device: leaderboards"); }
		}

		public static class Events
		{
			public static void increment(string eventId, int amount) { }
		}

		public static class Quests
		{
			public enum Select { SELECT_ALL_QUESTS }

			public static void show(Select select) { Debug.Log("device: quests"); }
		}

		// The account's saved games: one "key Base64" line each in path, read at first use.
		public static class AppState
		{
			public static string path = "CloudSave.txt";
			static readonly Dictionary<int, byte[]> records = new Dictionary<int, byte[]>();
			static string loadedFrom;

			public static Dictionary<int, byte[]> data
			{
				get
				{
					if (loadedFrom != path)
					{
						loadedFrom = path;
						records.Clear();
						if (File.Exists(path))
							foreach (string line in File.ReadAllLines(path))
							{
								string[] p = line.Split('\t');
								records[int.Parse(p[0])] = Convert.FromBase64String(p[1]);
							}
					}
					return records;
				}
			}

			public static void updateImmediate(int key, byte[] data)
			{
				AppState.data[key] = data;
				var lines = new List<string>();
				foreach (var r in records)
					lines.Add(r.Key + "\t" + Convert.ToBase64String(r.Value));
				File.WriteAllLines(path, lines);
			}

			// An empty cloud, as if read from the default file.
			internal static void Reset()
			{
				path = "CloudSave.txt";
				records.Clear();
				loadedFrom = path;
			}
		}

		internal static void Reset()
		{
			signedIn = false;
			signInRequests = 0;
			Achievements.unlocked.Clear();
			Achievements.steps.Clear();
			Achievements.shown = 0;
			Leaderboards.scores.Clear();
			Leaderboards.shown.Clear();
			AppState.Reset();
		}
	}

	public static class Adskit
	{
		public enum AdProvider { AD_PROVIDER_UNITY_ADS, AD_PROVIDER_ADINCUBE }
		public enum AdVideoProvider { AD_VIDEO_PROVIDER_FACEBOOK, AD_VIDEO_PROVIDER_MEDIATION }

		public static bool UseHeader;

		public static readonly List<int> interstitialPreloads = new List<int>();
		public static readonly List<int> interstitialShows = new List<int>();

		static bool noVideo;
		public static readonly List<(AdVideoProvider provider, string id)> videos = new List<(AdVideoProvider, string)>();
		public static readonly List<int> videoShows = new List<int>();

		public static readonly List<(string id, AdProvider provider, PluginProps.AdUserType type, PluginProps.AdUserPos position)> banners = new List<(string, AdProvider, PluginProps.AdUserType, PluginProps.AdUserPos)>();
		public static readonly Dictionary<int, string[]> keywords = new Dictionary<int, string[]>();
		// Banner indexes currently shown.
		public static readonly HashSet<int> bannersShown = new HashSet<int>();

		public static void addInterstitialAd(string id) { }
		// Loads nothing: no interstitial becomes ready.
		public static void preloadInterstitialAd(int slot) { interstitialPreloads.Add(slot); }
		public static void showInterstitialAd(int slot) { interstitialShows.Add(slot); Debug.Log("device: interstitial " + slot); }

		// Test's call: the network has no video to load or end from now on.
		public static void SetNoVideo(bool none) { noVideo = none; }

		public static void setupVideo(string appId, string zoneId) { }
		public static void addVideo(AdVideoProvider provider, string id) { videos.Add((provider, id)); }
		// A blank video, reported loaded on a later frame.
		public static void preloadVideo(int index)
		{
			Later(() => {
				if (!noVideo && Core.handler != null)
					Core.handler.onVideoLoaded(index);
			});
		}
		// Played to its end on a later frame; then the next one loads.
		public static void showVideo(int index)
		{
			videoShows.Add(index);
			Debug.Log("device: video " + index);
			Later(() => {
				if (noVideo || Core.handler == null)
					return;
				Core.handler.onVideoEnded(index, ShowResult.Finished);
				preloadVideo(index);
			});
		}

		public static void addAdView(string id, AdProvider provider, PluginProps.AdUserType type, PluginProps.AdUserPos position)
		{
			banners.Add((id, provider, type, position));
		}
		public static void setKeywords(int index, string[] words) { keywords[index] = words; }
		public static void showAds(int index) { bannersShown.Add(index); }
		public static void hideAds(int index) { bannersShown.Remove(index); }

		internal static void Reset()
		{
			UseHeader = false;
			interstitialPreloads.Clear();
			interstitialShows.Clear();
			noVideo = false;
			videos.Clear();
			videoShows.Clear();
			banners.Clear();
			keywords.Clear();
			bannersShown.Clear();
		}
	}

	// Cross-promotion pages.
	public static class Mmusia
	{
		public static readonly List<string> opened = new List<string>();

		public static void showMoreGames() { Open("moreGames"); }
		public static void showOtherGames() { Open("otherGames"); }
		public static void showNews() { Open("news"); }
		public static void showAsk4Rate() { Open("ask4Rate"); }

		static void Open(string page) { opened.Add(page); Debug.Log("device: " + page); }

		internal static void Reset() { opened.Clear(); }
	}
}
