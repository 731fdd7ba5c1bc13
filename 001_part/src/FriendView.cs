/*
 * Builds the friend ranking column. Initialize loads the friend ranking, fills up to 20 floor
 * bands with a real friend or a generated NPC, and places a Friend prefab at floor * padding +
 * margin for each one. NPC names come from one of two lists, depending on whether a scene manager
 * exists, and each name is used at most once. UpdateView hides entries above y 550, shows entries
 * below it, and destroys entries below -550.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class FriendView : MonoBehaviour 
{
	public GameObject FriendPrefab;
	
	int padding = 0;
	int margin = 0;

	bool isBestBatch = false;
	
	List<lormevex.GameUser> datalist = new List<lormevex.GameUser>();
	List<lormevex.GameUser> choicelist = new List<lormevex.GameUser>();
	List<Friend> friends = new List<Friend>();
	List<string> NPC = new List<string>();
	
	public void Initialize()
	{
		isBestBatch = false;
		padding = (int)Defines.floorHeight;
		margin = (int)Defines.scrollStartY;
		datalist.Clear();
		choicelist.Clear();
		friends.Clear();
		NPC.Clear();
		if(!DevServer.HaveSceneManager())
		{
			NPC.AddRange(Defines.NPC_JPN);
		}
		else
		{
			NPC.AddRange(Defines.NPC);
		}
		AddFriend();
		UpdateView();

	}
	
	
	void AddFriend()
	{
		datalist = GAME_DATA.getFriendRanking();

		SetList();
	}
	
	void SetList()
	{
		for(int i = 0; i < 20; i++)
		{
			// Band i covers floors 5+10i through 13+10i: i=0 is floors 5 to 13, and i=1 is floors
			// 15 to 23. The loop stops early only when no NPC name is left.
			lormevex.GameUser user = GetRandomUser(5+(10 * i), 14+(10 * i));
			if(user == null) return;
			
			int floor = ScoreToFloor(user.recentScore);
			
			bool isme = (user.userID == lormevex.GAME_DATA.localUser.userID);
			// Generated users get IDs beginning with NPC, so any ID containing NPC is styled as a
			// non-user.
			bool isuser = user.userID.IndexOf("NPC") == -1;
			string photourl = user.image_url;
			
			SetBatch(floor, user.nickname, isme, isuser, photourl);
		}
		
		// If the local player wasn't placed in any band, their own entry is added, but only when
		// their floor is above 190.
		if(!isBestBatch)
		{
			isBestBatch = true;
			int floor = ScoreToFloor(GAME_DATA.localUser.recentScore);
			if(floor > 190)
				SetBatch(floor, GAME_DATA.localUser.nickname, true, true, GAME_DATA.localUser.image_url);
		}
	}
	
	GameUser GetRandomUser(int min, int max)
	{
		choicelist.Clear();
		
		for(int i = 0; i < datalist.Count; i ++)
		{
			int floor = ScoreToFloor(datalist[i].recentScore);
			if(floor < max && floor >= min)
			{
				choicelist.Add(datalist[i]);
				// Finding the local player clears the other candidates in this band, so the random
				// pick can only return the player, and it marks the player as placed.
				if(datalist[i].userID == GAME_DATA.localUser.userID)
				{
					choicelist.Clear();
					choicelist.Add(datalist[i]);
					isBestBatch = true;
					break;
				}
			}
		}
		
		if(choicelist.Count > 0)
		{
			int num = UnityEngine.Random.Range(0, choicelist.Count);
			return choicelist[num];
		}
		else
		{
			// When a band has no candidate, the NPC gets a random floor in the band, and its score
			// is that floor * 10000, so ScoreToFloor returns that same floor.
			int i = UnityEngine.Random.Range(min, max);
			return CreateCustomUser( i * 10000 );
		}
	}
	
	GameUser CreateCustomUser(int score)
	{
		if (NPC.Count == 0) return null;

		GameUser user = new GameUser();
		int index = UnityEngine.Random.Range(0, NPC.Count);
		user.userID = "NPC"+index;
		user.nickname = NPC[index];
		user.recentScore = score;
		user.image_url = string.Empty;

		NPC.RemoveAt(index);

		return user;
	}
	
	public int ScoreToFloor(int score)
	{
		// Each floor is worth 10000 points: a score of 153000 gives 15.3, which floors to 15.
		return Mathf.FloorToInt((float)score * 0.0001f);
	}
	
	public void RemoveFriend()
	{
		int n = gameObject.transform.childCount;
		if(n > 0)
		{
			// Unity defers Destroy to the end of the frame, so the child indices stay valid while
			// this loop runs.
			for(int i = 0; i < n; i++)
			{
				Destroy(gameObject.transform.GetChild(i).gameObject);
			}
		}
	}
	
	public void UpdateView()
	{	
		for(int i=0;i<friends.Count;i++)
		{
			if(friends[i] != null)
			{
				if(friends[i].GetVisible() == true)
				{
					if(friends[i].gameObject.transform.position.y > 550)
					{
						friends[i].SetVisible(false);
					}
				}
				// An entry exactly at y 550 fails both tests and keeps its current visibility.
				if(friends[i].GetVisible() == false)
				{
					if(friends[i].gameObject.transform.position.y < 550)
					{
						friends[i].SetVisible(true);
					}
				}
				if(friends[i].gameObject.transform.position.y < -550)
				{
					Destroy(friends[i].gameObject);
				}
			}
		}
	}
	
	void SetBatch(int floor, string nickname, bool me, bool user, string photourl)
	{
		GameObject go = (GameObject)Instantiate(FriendPrefab);
		go.name = "Friend_"+floor;
		go.transform.parent = gameObject.transform;
		VectorUtil.localz(go.transform,0.0f);
		Friend comp = go.GetComponent<Friend>();
		comp.SetUserData(floor, nickname, me, user, photourl);
		
		// For example, floor 15 sits at local y 15 * padding + margin, which uses the same Defines
		// values as FloorDisplay's scroll target for a floor.
		int y = floor * padding + margin;
		
		VectorUtil.x(comp.transform, 290);
		comp.SetPositionY(y);
		
		friends.Add(comp);
	}
	
	public Friend GetFloorToFriend(int floor)
	{
		for(int i = 0; i < friends.Count; i ++)
		{
			// Returns the first entry on that floor, or null if no entry is on it.
			if(friends[i].floor == floor)
				return friends[i];
		}
		
		return null;
	}
}
