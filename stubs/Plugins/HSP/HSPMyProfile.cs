// Stand-in for the LINE platform SDK: the signed-in player's profile.
public class HSPMyProfile
{
    public interface HSPLoadMyProfileCB { void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result); }

    HSPStandIn.Account account;

    public static void LoadMyProfile(HSPLoadMyProfileCB callback)
    {
        HSPStandIn.Reply(() =>
        {
            if (HSPStandIn.SignedIn == null)
                callback.OnMyProfileLoad(null, new HSPResult(HSPStandIn.AuthRequired));
            else
                callback.OnMyProfileLoad(new HSPMyProfile { account = HSPStandIn.SignedIn }, new HSPResult(HSPStandIn.OK));
        });
    }

    public long GetMemberNo()
    {
        return account.memberNo;
    }

    public string GetProfileImageURL(bool large)
    {
        return account.photoUrl;
    }

    public string GetNickname()
    {
        return account.nickname;
    }
}
