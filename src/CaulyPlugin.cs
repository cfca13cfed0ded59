// Static entry points over the Android Cauly bridge, created and initialized on first use.
public static class CaulyPlugin
{
	private static CaulyPluginInterface plugin;

	private static CaulyPluginInterface Plugin
	{
		get
		{
			if (plugin == null)
			{
				plugin = new CaulyPluginAndroid();
				plugin.Initialize(AppData.CAULY_KEY);
			}
			return plugin;
		}
	}

	public static void ShowCaulySquareDisplayAd()
	{
		Plugin.ShowCaulySquareDisplayAd();
	}
}
