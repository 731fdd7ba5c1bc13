/*
 * Holds one user's mid, member number, nickname and photo URL as text.
 */
using UnityEngine;

public class LineUserData
{
    public string mid;
    public string memberNo;
    public string nickName;
    public string photo;

}
