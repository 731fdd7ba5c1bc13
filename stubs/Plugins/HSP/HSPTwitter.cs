// Stand-in for the LINE platform SDK: the Twitter callback interfaces that HSPUnityPluginController's reply handlers call.
using System.Collections.Generic;

public class HSPTwitter
{
    public interface HSPTwitterLoginCB { void OnLogin(HSPResult result); }
    public interface HSPTwitterLogoutCB { void OnLogout(HSPResult result); }
    public interface HSPTwitterVerifyAuthenticationCB { void OnAuthenticationVerify(HSPResult result); }
    public interface HSPTwitterFeedCB { void OnFeed(HSPResult result); }
    public interface HSPTwitterFeedScreenShotCB { void OnFeed(HSPResult result); }
    public interface HSPTwitterFeedImageCB { void OnFeed(HSPResult result); }
    public interface HSPTwitterFeedByUICB { void OnFeed(HSPResult result); }
    public interface HSPTwitterFeedScreenShotByUICB { void OnFeed(HSPResult result); }
    public interface HSPTwitterFeedImageByUICB { void OnFeed(HSPResult result); }
    public interface HSPTwitterRequestUserNameCB { void OnUserNameReceive(string userName, HSPResult result); }
    public interface HSPTwitterRequestFriendListCB { void OnFriendListReceive(List<long> friendIdList, HSPResult result); }
    public interface HSPTwitterRequestFriendInfosCB { void OnFriendInfosReceive(List<long> idList, List<string> screenNameList, List<string> profileImageUrlList, HSPResult result); }
}
