// Stand-in for the LINE platform SDK: LINE account link, LINE friends (in pages) and app-link messages (printed on stdout).
using System;
using System.Collections.Generic;

public class HSPLine
{
    public interface HSPSendAppLinkMessageCB { void OnMessageSend(HSPResult result); }
    public interface HSPQueryLineFriendsCB { void OnFriendsReceive(List<HSPLineProfile> lineFriends, int totalLineFriendCount, HSPResult result); }

    public class HSPLineProfile
    {
        HSPStandIn.Friend friend;

        public HSPLineProfile(HSPStandIn.Friend f)
        {
            friend = f;
        }

        public string GetDisplayName() { return friend.name; }
        public string GetMid() { return friend.mid; }
        public string GetPhotoUrl(bool large) { return friend.photoUrl; }
        // -1 when the friend does not play the game.
        public long GetMemberNo() { return friend.memberNo; }
    }

    // A guest account is not linked to LINE.
    public static bool IsAccountAuthorized()
    {
        return HSPStandIn.SignedIn != null && !HSPStandIn.SignedIn.guest;
    }

    public static void QueryLineFriends(int startIndex, int count, HSPQueryLineFriendsCB callback)
    {
        HSPStandIn.Reply(() =>
        {
            if (!IsAccountAuthorized())
            {
                callback.OnFriendsReceive(null, -1, new HSPResult(HSPStandIn.AuthRequired));
                return;
            }
            List<HSPStandIn.Friend> all = HSPStandIn.SignedIn.friends;
            List<HSPLineProfile> page = new List<HSPLineProfile>();
            for (int i = Math.Max(startIndex, 0); i < all.Count && page.Count < count; i++)
                page.Add(new HSPLineProfile(all[i]));
            callback.OnFriendsReceive(page, all.Count, new HSPResult(HSPStandIn.OK));
        });
    }

    public static void SendAppLinkMessageWithMemberNo(List<long> memberNos, string text, string arg2, string arg3, string altText,
                                                      string arg5, string arg6, string arg7, HSPSendAppLinkMessageCB callback)
    {
        List<string> to = new List<string>();
        foreach (long no in memberNos) to.Add(no.ToString());
        Send(to, f => to.Contains(f.memberNo.ToString()) && f.memberNo != -1, text, callback);
    }

    public static void SendAppLinkMessageWithMid(List<string> mids, string text, string arg2, string arg3, string altText,
                                                 string arg5, string arg6, string arg7, HSPSendAppLinkMessageCB callback)
    {
        List<string> to = new List<string>(mids);
        Send(to, f => to.Contains(f.mid), text, callback);
    }

    // Every recipient must be one of the signed-in player's LINE friends.
    static void Send(List<string> to, Predicate<HSPStandIn.Friend> isRecipient, string text, HSPSendAppLinkMessageCB callback)
    {
        HSPStandIn.Reply(() =>
        {
            int code = HSPStandIn.OK;
            if (!IsAccountAuthorized())
                code = HSPStandIn.AuthRequired;
            else if (HSPStandIn.SignedIn.friends.FindAll(isRecipient).Count < to.Count)
                code = HSPStandIn.NoSuchAccount;
            else
                Console.WriteLine("LINE message to " + string.Join(",", to) + ": " + (text ?? "").Replace("\n", "\\n"));
            if (callback != null)
                callback.OnMessageSend(new HSPResult(code));
        });
    }
}
