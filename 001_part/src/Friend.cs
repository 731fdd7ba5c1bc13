/*
 * Holds one ranking entry. SetUserData stores the floor and flags, then picks the background and
 * colors, sets the nickname and starts the photo download. destroy reports the flags and world
 * position to DestroyFunction before removing the object.
 */
using UnityEngine;

public class Friend : MonoBehaviour 
{
	public DestroyDelegate DestroyFunction;
	public UISprite background;
	public UISprite myscore;
	public UISprite balloonline;
	public FaceDownLoadTexture photoLoader;
	public UILabel nickname;

	int _floor = 0;
	bool _me = false;
	bool _user = false;

	public int floor{
		get{ return _floor;}
	}

	public void Initialize()
	{
		SetNickName(string.Empty);
		SetPositionY(0);
	}
	
	public void SetUserData(int floor, string _nick, bool me, bool user, string _url)
	{
		_me = me;
		_user = user;
		_floor = floor;
		SetSprite(); //스프라이트 선택-1
		SetNickName(_nick);
		SetPhoto(_url);
	}
	
	void SetSprite()
	{
		if(_user)
		{
			background.spriteName = "bg_ranking02";
			balloonline.color = new Color(0.85098040f, 0.3137255f, 0.49019608f, 1);
			nickname.color = new Color(0.654902f, 0.078431375f, 0.27450982f, 1);
		}else{
			background.spriteName = "bg_ranking01";
			balloonline.color = new Color(0.23529412f, 0.50980395f, 0.78431374f, 1);
			nickname.color = new Color(0.23529412f, 0.50980395f, 0.78431374f, 1);
		}
		// Checked after the user branch, so the local player's styling replaces the user styling,
		// and only this case shows the myscore sprite.
		if(_me)
		{
			background.spriteName = "bg_ranking03";
			balloonline.color = new Color(0.76862746f, 0.45882353f, 0.52156866f, 1);
			nickname.color = new Color(0.5686275f, 0.18039216f, 0.078431375f, 1);
			myscore.enabled = true;
		}else{
			myscore.enabled = false;
		}
	}
	
	public void SetVisible(bool b)
	{
		gameObject.SetActiveRecursively(b);
	}
	
	public bool GetVisible()
	{
		return gameObject.active;
	}
	
	//사진로드 - 텍스쳐 변경
	public void SetPhoto(string url)
	{
		// A lone space is treated the same as null or empty, and no download is started.
		if(url == " " || url == null || url == string.Empty)//or "" or null
		{	// 사진url이 없을때 사진이 있어야할 유아이가 남지 않도록
			photoLoader.GetComponent<UITexture>().alpha = 0;
		}
		else
		{
			photoLoader.url = url;
			photoLoader.size = 50;
			photoLoader.stackDownload();
		}
	}
	
	public void SetNickName(string str)
	{
		Defines.ChangeLocalization(gameObject);
		nickname.text = str;
	}
	
	//spawn point
	public void SetPositionY(int ty)
	{
		VectorUtil.localy( transform, ty );
	}

	public void destroy()
	{
		// The callback runs before Destroy, so the position it receives is the entry's last world
		// position.
		if (DestroyFunction!=null) DestroyFunction(_me, _user, transform.position);
		Destroy(gameObject);
	}

	public delegate void DestroyDelegate(bool me, bool user, Vector3 pos);
}
