/*
 * Fills a list grid with the friend ranking followed by one invite entry. It also closes the
 * loading UI when a SENDLIFE server request completes.
 */
using UnityEngine;
using System.Collections.Generic;

using lormevex;

public class RankGrid : MonoBehaviour {
	
	public ListGrid grid;
	
	public UIDraggablePanel panel;

	public void Initialize(){
        // Removing before adding keeps a single subscription however often Initialize runs.
        DevServer.onServerReqComplete -= OnServerComplete;
        DevServer.onServerReqComplete += OnServerComplete;
	}

    void OnServerComplete(string msg)
    {
        if (msg == "SENDLIFE")
        {
            SceneManager.Instance.loadingUI.Close();
        }
    }

    public GameUser GetInviteFriend()
    {
        GameUser user = new GameUser();
        user.userID = "invitefriend";
        user.image_url = string.Empty;
        user.nickname = user.userID;
        user.recentScore = 0;

        return user;
    }
	
	public void OnLoad(){
        RemoveListAll();

        List<object> friendList = new List<object>();


        List<GameUser> list = lormevex.GAME_DATA.getFriendRanking();

        if (list != null && list.Count > 0) {
	
            for(int i=0; i<list.Count; i++){
                friendList.Add(list[i]);
            }
        }
        // The invite entry is always appended last, so a null or empty ranking still leaves one
        // item in the grid.
        friendList.Add(GetInviteFriend());
        grid.setData(friendList);

	}
	
	public void RemoveListAll(){
		grid.itemClear();
    }

}
