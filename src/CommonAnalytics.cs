// Analytics tracks shared by the menus.
public static class CommonAnalytics
{
	public static void TrackSettingsPrivacyPolicies()
	{
		PluginScript.Instance.track("Settings/PrivacyPolicies");
	}
}
