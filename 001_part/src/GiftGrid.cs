/*
 * Copies the list from GAME_DATA.getSortedAppFriendList into an object list and hands it to the
 * grid. A null or empty list gives the grid an empty list. RemoveListAll clears the grid's items.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class GiftGrid : MonoBehaviour
{
	public ListGrid grid;
	public UIDraggablePanel panel;
	
	public void Initialize()
	{
		
	}
	
	public void OnLoad()
	{
		List<object> inviteList = new List<object>();

		List<GameUser> sorted = GAME_DATA.getSortedAppFriendList();
		if(sorted != null && sorted.Count > 0){
			for(int i = 0; i < sorted.Count; i++){
				inviteList.Add(sorted[i]);
			}
		}
		
		grid.setData(inviteList);
	}
	
	public void RemoveListAll()
	{
		grid.itemClear();
	}
}
