/*
 * Forwards scene lifecycle calls to GameManager. In the editor, Start turns on dev mode, and
 * without a scene manager it begins the game and completes the fade itself.
 */
using UnityEngine;

public class SceneGame :MonoBehaviour , IScene
{
	public GameManager gameManager = null;

	public void Begin()
	{
		gameManager.Begin();
	}

	public void End()
	{
		gameManager.End();
	}

	public void FadeComplete()
	{
		gameManager.FadeComplete();
	}

	void Start()
	{
		if (Application.isEditor) DevServer.isDev = true;
		if(!DevServer.HaveSceneManager())
		{
			Begin();
			FadeComplete();
		}
	}
}
