/// <summary>
/// First request sent before authentication, so it carries no user id or token.
/// </summary>
public class ToS_SYSTEMSTART {

	public string cmd;	//SYSTEMSTART
	public string lang; //"KO", "EN"
	public string clientVersion;	//게임 클라이언트 버전
	
	}
