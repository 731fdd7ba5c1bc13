/*
 * Shows the end-of-game result: score, best score, bonuses, experience and gold, with a title
 * sprite that blinks on a new best. OnResult shows the popup and fills the labels at once. The
 * score is set 0.2 seconds later by ScoreAnimation, which reads resultScore. Exit clicks go to
 * ExitFunction.
 */
using Holoville.HOTween;
using UnityEngine;

public class ResultPopup : MonoBehaviour, IPopup
{
    public delegate void ExitDelegate();

	public ExitDelegate ExitFunction = null;
	
	public UISprite title_name;
	public NumberUI scoreui;
	public UILabel label_best;
	public UILabel label_bonus;
	public UILabel label_2xbonus;
	public UILabel label_exp;
	public UILabel label_gold;
	public HeartDisplay heartDisplay;
	public GameObject buttonExit;

	private bool isBest = false;
	private int resultScore;

    public void Initialize(){
        if(buttonExit.GetComponent<UIEventListener>() == null){
            UIEventListener listener = UIEventListener.Get(buttonExit);
            listener.onClick += ClickButton;
        }

        scoreui.value = 0;

		label_bonus.text = "0";
		label_exp.text = "0";
		label_gold.text = "0";
		label_2xbonus.text = "0";
		label_best.text = "0";

    }

    void ClickButton(GameObject go){
        if (go == buttonExit){
            if (ExitFunction != null) ExitFunction();
        }        
    }

    public void SetVisible(bool b){
        
        if (b){
            VectorUtil.localZero(transform);
        }else{
			VectorUtil.localx(gameObject.transform, 1000f);
			// Stops the looping title blink, and one still pending; without this the infinite tween
			// keeps running after the popup is hidden.
			CancelInvoke("SetTitleTwinkle");
			HOTween.Kill(title_name);
        }
    }

	public void OnResult(int score, int bonus, int combo2x, int exp, int gold, bool best){

		isBest = best;
		SetVisible(true);

        scoreui.Initialize();
        resultScore = score;
        // resultScore holds the score until the delayed ScoreAnimation call runs.
        Invoke("ScoreAnimation",0.2f);

        // The #,###,### format prints nothing for 0, so each zero value is written as "0"
        // directly.
        if (lormevex.GAME_DATA.localUser.highScore != 0)
        {            
            label_best.text = string.Format("{0:#,###,###}", lormevex.GAME_DATA.localUser.highScore);
        }
        else
        {
            label_best.text = "0";
        }

		if(bonus != 0){
			label_bonus.text = string.Format("{0:#,###,###}", bonus);
		}else{
			label_bonus.text = "0";
		}

		if(combo2x != 0){
			label_2xbonus.text = string.Format("{0:#,###,###}", combo2x);
		}else{
			label_2xbonus.text = "0";
		}


		// Alpha goes back to 1 because an earlier blink may have left the title partly faded.
		title_name.alpha = 1f;

		if (isBest == true){
			
			title_name.spriteName = "result_bestScore";
			title_name.MakePixelPerfect();
			
			Invoke("SetTitleTwinkle", 0.5f);
						
		}else{
			title_name.spriteName = "result_myScore";
			title_name.MakePixelPerfect();

		}

		label_exp.text = exp.ToString();
		label_gold.text = gold.ToString();

	}

    void ScoreAnimation()
    {
        scoreui.value = resultScore;
    }

	public void SetTitleTwinkle(){

		// Fades alpha between 1 and 0.25 over 0.5 seconds each way, with no loop limit, until
		// SetVisible(false) kills the tween.
		HOTween.To(title_name,0.5f, new TweenParms().Prop("alpha", 0.25f).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}


}
