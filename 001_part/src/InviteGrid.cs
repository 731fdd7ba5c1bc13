/*
 * Rebuilds the invite list. It clears the grid and puts a placeholder user with the ID
 * invitefriend first, then adds each sorted friend whose isInvited flag is false. The placeholder
 * has no photo URL and a score of zero, and InviteListItem draws it as a notice row instead of a
 * friend.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class InviteGrid : MonoBehaviour
{
	public ListGrid grid;
	public UIDraggablePanel panel;
	
	public void Initialize()
	{
		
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
	
	public void OnLoad()
	{
		RemoveListAll();
		
		List<object> inviteList = new List<object>();
	
		inviteList.Add(GetInviteFriend());
		
		List<GameUser> sorted = GAME_DATA.getSortedFriendList();
		if(sorted != null && sorted.Count > 0){
			for(int i = 0; i < sorted.Count; i++){
				if(sorted[i].isInvited == false){
					inviteList.Add(sorted[i]);
				}
			}
		}
		
		grid.setData(inviteList);
	}
	
	public void RemoveListAll()
	{
		grid.itemClear();
	}
}
