/// <summary>
/// Declares the calls a plugin bridge must provide for a floating ad UI: initialize with an app
/// code, start, show, hide, stop, make movable, set position, and terminate.
/// </summary>
public interface PurpleFriendsPluginInterface
{
	void Initialize(string appCode);
	void StartFloatingADUI(int type);
	void StopFloatingBtnUIService();
	void ShowFloatingADUI();
	void HideFloatingADUI();
	void Terminate();
	void SetMovable();
	void SetFBInitPosition(int x, int y);
}
