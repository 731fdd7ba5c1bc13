/*
 * Fills the grid once with last week's friend ranking, keeping only users whose last-week score is
 * above zero. isLoad blocks later loads until Initialize resets it. RemoveListAll clears the items
 * but leaves isLoad set, so after it OnLoad does nothing until Initialize runs.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class LastWeekGrid : MonoBehaviour
{
	public ListGrid grid;
	public UIDraggablePanel panel;
	
	private bool _isLoad; public bool isLoad { get { return _isLoad; } set { _isLoad = value; } }
	
	public void Initialize()
	{
		isLoad = false;
	}
	
	public void OnLoad()
	{
		if(!isLoad){
			isLoad = true;
			
			List<object> rankinglist = new List<object>();
			
			List<GameUser> ranking = GAME_DATA.getFriendLastRanking();
			if(ranking != null && ranking.Count > 0){
				for(int i = 0; i < ranking.Count; i++){
					if(ranking[i].lastWeekScore > 0)
						rankinglist.Add(ranking[i]);
				}
			}
		
			grid.setData(rankinglist);
		}
	}
	
	public void RemoveListAll()
	{
		grid.itemClear();
	}
}
