/*
 * Singleton that holds every game scene in one level. Start records the scenes already present as
 * GameObjects and queues the rest. It then loads the queued scenes additively, one at a time,
 * through a coroutine chain and stores each scene's root object and IScene. Once the queue is
 * empty, it hides every scene except currentScene, closes the loading UI, initialises HOTween and
 * begins SceneTitle. Go swaps scenes behind BlackWindow: fade to opaque, End the old scene, Begin
 * the new one, fade back, then call FadeComplete. Each scene's root GameObject must be named
 * exactly like its Defines.Scenes value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class SceneManager : MonoBehaviour {

	public UIAtlas JapaneseAltas = null;
	public UIAtlas KoreanAltas = null;
	public UIAtlas EnglishAltas = null;
	public UIAtlas LocalizationAltas = null;
	
	public Camera cameraClear =null;
	public c_tk2dGameCamera cameraMain = null;
	private AsyncOperation asyncLoadLevel = null;
	private Queue<Defines.Scenes> scenesToLoad = new Queue<Defines.Scenes>();
	private Dictionary<Defines.Scenes, IScene> sceneInterfaces = new Dictionary<Defines.Scenes, IScene>();
	private Dictionary<Defines.Scenes, GameObject> scenes = new Dictionary<Defines.Scenes, GameObject>();

	public MessagePopup messagePopup = null;
	public LoadingUI loadingUI;
	public BlackWindow blackWindow;
	
	private Defines.Scenes currentScene;
	private Defines.Scenes nextScene;
	static SceneManager instance = null;

	/// <summary>
	/// True from Go until the fade-out finishes. Other scenes read it through isFadeScene, for
	/// example to ignore the back key.
	/// </summary>
	bool _isFadeScene = false;
	public bool isFadeScene
	{
		get{return _isFadeScene;}
	}
	
	static public SceneManager Instance
	{
		get{return instance;}	
	}
	
	void updateiPhone5Resolution () {
		cameraMain.forceResolutionInEditor = true;
		cameraMain.forceResolution = new Vector2(Defines.iPhone5Resolution.x, Defines.iPhone5Resolution.y);
	}
	
	
	/// <summary>
	/// Builds an orthographic projection in pixel units. scaleX = 2 / pixelWidth (640 px gives
	/// 0.003125) and scaleY = 2 / pixelHeight. Depth is mapped with -2 / (far - near) and -(far +
	/// near) / (far - near).
	/// </summary>
	public void UpdateCameraMatrix(Camera mainCamera, Vector2 forceResolution)
	{
  		float scaleMultiplier = 1.0f;
  		bool mirrored = false;
 		float pixelWidth = mainCamera.pixelWidth;
		float pixelHeight = mainCamera.pixelHeight;
 		float orthoScaleX = 1.0f;
 		float orthoScaleY = 1.0f;
  		float inset_bottom = 0.0f;
		float inset_top = pixelHeight;
		float inset_left = 0.0f;                    
		float inset_right = pixelWidth;             
		float top = mainCamera.farClipPlane;
		float near = mainCamera.near;    
		bool m3DPlatform = false;
		 
		// Work around Unity's different OpenGL and Direct3D implementations
		switch (Application.platform) {
		    case RuntimePlatform.WindowsPlayer:
		    case RuntimePlatform.WindowsWebPlayer:
		    case RuntimePlatform.WindowsEditor:
		        m3DPlatform = true;
		        break;
		}
		
		float zFactor = m3DPlatform?1.0f:0.0f;
		float cX = (inset_right + inset_left + zFactor) / (inset_right - inset_left);
		float cY = (inset_top + inset_bottom - zFactor) / (inset_bottom - inset_top);

 		float scaleX = (2.0f / (inset_right - inset_left)) * scaleMultiplier * orthoScaleX;
 		float scaleY = (-2.0f / (inset_bottom - inset_top)) * scaleMultiplier * orthoScaleY;
  		float scaleZ = -2.0f / (top - near);

 		// Both translations are zero, so pixel coordinate 0 lands at the centre of clip space.
 		float translateX = 0.0f * cX;
		float translateY = -0.0f * cY;
		float translateZ = -(top + near) / (top - near);

		Matrix4x4 tempMat = new Matrix4x4();
		tempMat[0,0] = scaleX;
		tempMat[0,1] = 0;
		tempMat[0,2] = 0;
		tempMat[0,3] = translateX;
		tempMat[1,0] = 0;
		tempMat[1,1] = scaleY;
		tempMat[1,2] = 0;
		tempMat[1,3] = translateY;
		tempMat[2,0] = 0;
		tempMat[2,1] = 0;
		tempMat[2,2] = scaleZ;
		tempMat[2,3] = translateZ;
		tempMat[3,0] = 0;
		tempMat[3,1] = 0;
		tempMat[3,2] = 0;
		tempMat[3,3] = 1;
		
		if (mirrored) {
		tempMat[0,0] = -scaleX;
		}

    	mainCamera.projectionMatrix = tempMat;
	}
	
	void Awake()
	{
		// A later instance destroys only its own component, and instance keeps the first one.
		// SetLocalization runs in both cases.
		if (instance != null) {
			Destroy(this);
		} 
		else {
			instance = this;
		}
		Defines.SetLocalization();
	}
	
	// Use this for initialization
	void Start () {
		
		Defines.ChangeLocalization(gameObject);
		
		loadingUI.Open(true);
		scenesToLoad.Clear();
		messagePopup.ClosePopup();
		foreach(Defines.Scenes scene in System.Enum.GetValues(typeof(Defines.Scenes)))
		{
			if (scene == Defines.Scenes.none)
			{
				//don't load anything
			}
			else
			{
				if (!CheckHaveScene(scene)) 
				{
					//프리팹으로 씬을 불러온게 아니면... 입력해놓은 Scene을 로딩한다.
					scenesToLoad.Enqueue(scene);
				}
				else
				{
					//already loaded
					FindScene(scene);
				} 
			}
		}
		
		
		CheckHaveSceneToLoad(); 
	}
	
	/// <summary>
	/// Each SceneLoaded calls back here, so the additive loads run strictly in sequence. An empty
	/// queue moves on to completion.
	/// </summary>
	void CheckHaveSceneToLoad()
	{
		if (scenesToLoad.Count > 0)
		{			
			Defines.Scenes scene = scenesToLoad.Dequeue();
			StartCoroutine(LoadScene(scene));
		} 
		else
		{
			StartCoroutine(CompletedToLoadAllScenes());
		}
	}
	
	IEnumerator LoadScene(Defines.Scenes scene)
	{
		//just load a level additively
		asyncLoadLevel = Application.LoadLevelAdditiveAsync(scene.ToString());
		// Yielding the AsyncOperation resumes the coroutine only after the additive load finishes.
		yield return asyncLoadLevel;
		asyncLoadLevel = null;
		StartCoroutine(SceneLoaded(scene));
	}
	
	IEnumerator SceneLoaded(Defines.Scenes scene)
	{	
		//let the scene assemble for a frame
		yield return new WaitForEndOfFrame();
		
		// If no object carries the scene's name, nothing is recorded for that scene.
		GameObject obj = GameObject.Find(scene.ToString());
		if(obj!=null)
		{
			scenes[scene] = obj;
			// `as IScene` yields null when the root has no IScene component, which BeginScene
			// checks for.
			sceneInterfaces[scene] = obj.GetComponent( typeof(IScene) ) as IScene;	
		}

		CheckHaveSceneToLoad();
	}
	
	IEnumerator CompletedToLoadAllScenes ()
	{
		// Waits one frame before hiding scenes.
		yield return null;
		SDebug.Log("CompletedToLoadAllScenes");
		foreach(Defines.Scenes scene in System.Enum.GetValues(typeof(Defines.Scenes)))
		{
			if (scene == Defines.Scenes.none)
			{
				//don't load anything
			}
			else
			{
				// Up to this point, only FindScene sets currentScene, so a scene found already in
				// the level stays visible here.
				if (currentScene != scene)
				{
					ShowScene(scene, false);
				}
			}
		}
		
		loadingUI.Close();
		HOTween.Init(true,true,true);
		BeginScene(Defines.Scenes.SceneTitle); 		
	}
	
	public void Go(Defines.Scenes scene)
	{
		// A request for the scene that is already current is ignored.
		if (scene != currentScene)
		{
			_isFadeScene = true;
			nextScene = scene;
			blackWindow.Play();
			// The callback is set before the fade starts, so the completion is not missed.
			blackWindow.FadeFunction = OnFade;
			blackWindow.FadeIn();
		}
	}
	
	private void OnFade(BlackWindow.Type type)
	{
		// A finished FadeIn means the screen is fully covered, so the scenes are swapped unseen
		// and the fade back starts. A finished FadeOut ends the transition and notifies the new
		// scene.
		if(type == BlackWindow.Type.FadeIn)
		{
			EndCurrentScene();
			BeginScene(nextScene);
			
			blackWindow.FadeFunction = OnFade;
			blackWindow.FadeOut();
		} 
		else
		{
			blackWindow.Stop();
			_isFadeScene = false;		
			sceneInterfaces[currentScene].FadeComplete();
		}
	}
	
	void ShowScene(Defines.Scenes scene, bool show)
	{
		scenes[scene].SetActiveRecursively(show);
		// Hidden scenes are both deactivated and moved to Defines.PositionToHide.
		scenes[scene].transform.position = (show) ? Defines.PositionToShow : Defines.PositionToHide;
	}
	void BeginScene(Defines.Scenes scene)
	{
		ShowScene(scene, true);
		currentScene = scene;
		if(sceneInterfaces[currentScene]!=null)
			sceneInterfaces[currentScene].Begin();
	}

	void EndCurrentScene()
	{
		sceneInterfaces[currentScene].End();
		ShowScene(currentScene, false);
		Util.GC();
	}
	
	bool CheckHaveScene(Defines.Scenes scene)
	{
		// Presence is tested purely by GameObject name.
		return GameObject.Find(scene.ToString()) != null;
	}
	
	void FindScene(Defines.Scenes scene)
	{
		GameObject obj = GameObject.Find(scene.ToString());
		if(obj!=null)
		{
			scenes[scene] = obj;
			sceneInterfaces[scene] = obj.GetComponent( typeof(IScene) ) as IScene;
			// A scene found this way becomes currentScene; with several, the last one found wins.
			currentScene = scene;
		}
	}
}
