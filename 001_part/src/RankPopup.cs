/*
 * Shows the ranking screen with a start button that calls SubmitFunction, and counts down the
 * seconds reported by getResetLiftTime.
 */
using UnityEngine;

public class RankPopup : MonoBehaviour, IPopup
{
    public delegate void SubmitDelegate();
    public delegate void HeartDelegate();
    
    public SubmitDelegate SubmitFunction = null;
    public HeartDelegate HeartFunction = null;

    public GameObject buttonStart;
    public UILabel remainTime;
	public HeartDisplay heartDisplay;

    public void Initialize(){

        if(buttonStart.GetComponent<UIEventListener>() == null){
            UIEventListener listener = UIEventListener.Get(buttonStart);
            listener.onClick += ClickButton;
        }        
    }

    public void SetVisible(bool b){
        
        if (b){
            VectorUtil.localx(transform, 0f);
        }else{
            VectorUtil.localx(transform, 2500f);
        }
    }

    void ClickButton(GameObject go){
        if (go == buttonStart){
            if (SubmitFunction != null) SubmitFunction();
        }       
    }

	void FixedUpdate(){

        // A value of zero or below gets one week (604800 seconds) added; e.g. -100 becomes 604700,
        // which is 6 days 23 hours. FixedUpdate is not called while Time.timeScale is 0, so the
        // countdown stops while MessagePopup is open.
        int second = lormevex.GAME_DATA.getResetLiftTime();

        if(second <= 0){
            SetRemainTime(second + (3600 * 24 * 7));
        }else{
            SetRemainTime(second);
        }
	}


	public void SetRemainTime(int second){

		System.TimeSpan ts = System.TimeSpan.FromSeconds(second);

		string str = string.Empty;


		// More than a day shows days and hours; otherwise it shows hours, minutes and seconds.
		// E.g. 5000 seconds gives 1, 23, 20.
		if (ts.Days > 0 ) {
			str = string.Format(Defines.RemainTime[0], ts.Days, ts.Hours);

		} else {

			str = string.Format(Defines.RemainTime[1], ts.Hours, ts.Minutes, ts.Seconds);
			
		}

		remainTime.text = str;
	}


}
