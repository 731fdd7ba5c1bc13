/*
 * Plain data holder for one user's public profile fields, without behavior.
 */
using UnityEngine;

public class KakaoUser {
    public string image_url;
    public string nickname;
    public string userID;
    public string f_Nick;
    public bool messageBlock;
}
