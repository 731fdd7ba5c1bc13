/*
 * Draws one row of last week's ranking. setIndex turns the zero-based grid index into a rank
 * starting at 1. setData fills the name, score and photo, and picks the highlighted board when the
 * row's user is the local user.
 */
using UnityEngine;

public class LastWeekListItem : MonoBehaviour 
{
	public UISprite board;
	public UILabel label_nickname;
	public UILabel label_score;
	public UILabel label_rank;
	public UILabel label_toprank;
	
	public FaceDownLoadTexture photo;
	
	private string _userID;
	
	public void setIndex(int idx)
	{
		SetRank(idx + 1);
	}
	
	public void setLoad()
	{
		photo.addStack();
	}
	
	public void setData(object Obj)
	{
		lormevex.GameUser data = (lormevex.GameUser)Obj;
		this.userID = data.userID;
		
		bool me = lormevex.GAME_DATA.localUser.userID == this.userID;
		
		SetUserData(Defines.CutNickname(data.nickname), data.lastWeekScore, me, data.image_url);
	}
	
	public string userID { get { return _userID; } set { _userID = value; } }
	
	public void SetUserData(string nickname, int score, bool me, string photourl)
	{
		SetNickname(nickname);
		SetScore(score);
		SetBoard(me);
		SetPhoto(photourl);
	}
	
	private void SetNickname(string nickname)
	{
		label_nickname.text = nickname;
	}

	private void SetRank(int i)
	{
		// Ranks 1 to 3 use the top-rank label and the rest use the plain one. Each branch hides
		// the other label, so a reused row never shows both.
		if(i <= 3){
			label_rank.enabled = false;
			label_toprank.enabled = true;
			label_toprank.text = i.ToString();
		}else{
			label_toprank.enabled = false;
			label_rank.enabled = true;
			label_rank.text = i.ToString();
		}
	}
	
	private void SetScore(int score)
	{
		// Zero shows No Score, and other scores get group separators, so 1234567 shows 1,234,567.
		if(score == 0){
			label_score.text = "No Score";	
		}else{
			label_score.text = string.Format("{0:#,###,###,###}", score);
		}
	}
	
	private void SetBoard(bool me)
	{
		if(me){
			board.spriteName = "ranking bg2_1";
		}else{
			board.spriteName = "ranking bg1_1";
		}
	}
	
	private void SetPhoto(string url)
	{
		photo.url = url;
		photo.ready();
	}
	
	public void OnRemove()
	{
		// DestroyImmediate on this removes only the component, not its game object.
		DestroyImmediate(this);
	}
}
