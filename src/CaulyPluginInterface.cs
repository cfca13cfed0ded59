/// <summary>
/// The calls an ad plug-in provides: Initialize with an app code, and show a square display ad.
/// </summary>
public interface CaulyPluginInterface
{
	void Initialize(string appCode);
	void ShowCaulySquareDisplayAd();
}
