/*
 * Runs the pause menu. PauseGame shows it at the origin, and each button moves it off screen to
 * local x 1000 and reports the choice: Resume calls ResumeFunction, while Restart and Exit call
 * ExitFunction with ITEM or RANK.
 */
using UnityEngine; 

public class PausePopup : MonoBehaviour 
{
	public ExitDelegate ExitFunction;
	public ResumeDelegate ResumeFunction;
	public GameObject buttonResume;
	public GameObject buttonRestart;
	public GameObject buttonExit;

	public delegate void ExitDelegate( Defines.LOBBY_POPUP menu );
	public delegate void ResumeDelegate();

	public void Initialize()
	{
		Defines.ChangeLocalization(gameObject);
		
		// Handlers are added only when the resume button has no listener yet, so calling
		// Initialize again doesn't add the handlers twice.
		if(buttonResume.GetComponent<UIEventListener>() == null)
		{
			UIEventListener uis = UIEventListener.Get(buttonResume);
			uis.onClick += ClickButton;
			uis = UIEventListener.Get(buttonRestart);
			uis.onClick += ClickButton;
			uis = UIEventListener.Get(buttonExit);
			uis.onClick += ClickButton;
		}
		
		// The popup is hidden after wiring, and PauseGame activates it again.
		gameObject.SetActiveRecursively( false );
	}
	
	void ClickButton(GameObject go)
	{
		VectorUtil.localx( gameObject.transform, 1000 );

		if(go == buttonResume)
		{
			if(ResumeFunction!=null) ResumeFunction();
		}
		else if(go == buttonRestart)
		{
			if(ExitFunction!=null) ExitFunction(Defines.LOBBY_POPUP.ITEM);
		}
		else if(go == buttonExit)
		{
			if(ExitFunction!=null) ExitFunction(Defines.LOBBY_POPUP.RANK);
		}
	}
	
	public void PauseGame()
	{
		gameObject.SetActiveRecursively( true );
		VectorUtil.localZero(transform);
	}
}
