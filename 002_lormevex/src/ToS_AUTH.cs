/// <summary>
/// Authentication request fields sent to the server; friends stays null unless a list is assigned.
/// </summary>
public class ToS_AUTH {
	public string cmd; //AUTH
	public string lang; //"KO", "EN"
	public string userId;
	public string kakaoToken;
	public string clientVersion;
	
	public string[] friends = null;
	public string deviceName;
	public string osInfo;
	public string macAddress;
	public string appId;
}
