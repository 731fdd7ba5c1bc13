/// <summary>
/// A lobby popup as LobbyManager's popup table shows and hides it.
/// </summary>
public interface IPopup
{
	void SetVisible(bool visible);
}
