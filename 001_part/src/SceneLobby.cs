/*
 * Lobby scene adapter that forwards IScene calls to LobbyManager. When run without a SceneManager,
 * it starts itself.
 */
using UnityEngine;
using lormevex;

public class SceneLobby : MonoBehaviour, IScene
{
	public LobbyManager lobbyManager;
	void Start ()
	{
		if(Application.isEditor) 
		{
			// In the editor, dev-server mode is forced on.
			DevServer.isDev = true;
		}
		
		if(!DevServer.HaveSceneManager())
		{
			Begin();	
		}
	}
	
	public void Begin()
	{
		lobbyManager.Begin();
	}
	
	public void End()
	{
		lobbyManager.End();
	}
	
	public void FadeComplete()
	{
		lobbyManager.FadeComplete();
	}
}
