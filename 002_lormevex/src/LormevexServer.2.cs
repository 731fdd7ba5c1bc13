/*
 * Field-only classes shaped for Kakao JSON: users with nickname, id and block flag, app and
 * general friends lists, and an access token.
 */
using UnityEngine;
using JsonFx.Json;

public class KakaoJsonUser {
	public string nickname;
	public string profile_image_url;
	public long user_id;
	public bool message_blocked;
	public string friend_nickname;
}

public class KakaoFriendsList {
	public KakaoJsonUser[] app_friends_info;
	public KakaoJsonUser[] friends_info;
}

public class KakaoToken {
	public string access_token;
}
