/*
 * Plain data holders and enums for the store, banner and video ads, and game services.
 * Achievements and leaderboards pair the game's own id (idIOS) with an Android id, and
 * PluginEventHandler uses that pair to rekey reported steps.
 */
using System;

// Settings of the store, ads and game services that PluginScript lists in the inspector.
public static class PluginProps
{
	[Serializable]
	public class InApp
	{
		public string identifier = "";
		public string price = "";
		public bool paid;
	}

	public enum AdUserType { BANNER, SMART_BANNER, MEDIUM_RECTANGLE }

	public enum AdUserPos { BOTTOM, TOP }

	[Serializable]
	public class AdConfig
	{
		public string identifierAndroid = "";
		public string identifierOnSmallTabletAndroid = "";
		public string identifierOnTabletAndroid = "";
		public AdUserType type_istablet;
		public AdUserPos position;
		public string[] keywords = new string[0];
		public bool shown;
	}

	[Serializable]
	public class AdVideoConfig
	{
		public string adcolonyAppID = "";
		public string adcolonyZoneID = "";
		public string facebookID = "";
		public string mediationID = "";
		public bool ready;
	}

	[Serializable]
	public class Achievement
	{
		/// <summary>
		/// This is the key under which CollectionEventManager.achievments_step holds this
		/// achievement's steps.
		/// </summary>
		public string idIOS = "";
		/// <summary>
		/// It is looked up in the steps the services report, and an achievement missing there is
		/// stored with 0 steps.
		/// </summary>
		public string idAndroid = "";
		public int maximum;
	}

	[Serializable]
	public class Leaderboard
	{
		public string idIOS = "";
		public string idAndroid = "";
	}

	[Serializable]
	public class ServicesEvent
	{
		public string name = "";
		public string idAndroid = "";
	}

	// Its number is the first part of the store's "type/identifier" answers.
	public enum InAppType { InAppBuyed = 0, InAppRestored = 1, InAppRefound = 2 }

	public enum CalendarUnit { Day, Week, Month }
}
