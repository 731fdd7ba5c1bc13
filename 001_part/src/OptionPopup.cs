/*
 * Runs the options panel: music and effect checkboxes, plus close, news and help buttons.
 * Initialize wires all five clickable objects once, restores both checkboxes from PlayerPrefs, and
 * fills the version and currency labels. Checkbox clicks apply a setting through OptionConfig.
 * Button clicks go to CloseFunction, or to ClickFunction with a Defines.LINE_URL value. SetVisible
 * shows or hides the panel by moving it on x, not by deactivating it.
 */
using Holoville.HOTween;
using UnityEngine;

public class OptionPopup : MonoBehaviour, IPopup
{
	public delegate void CloseDelegate();
	public delegate void LogoutDelegate();
	public delegate void ClickDelegate(Defines.LINE_URL url);

	public CloseDelegate CloseFunction = null;
	public LogoutDelegate LogoutFunction = null;
	public ClickDelegate ClickFunction = null;

    public GameObject buttonClose;
	public GameObject buttonNews;
	public GameObject buttonHelp;

    public UICheckbox checkMusic;
    public UICheckbox checkEffect;
	
	public UILabel label1;
	public UILabel label2;

    private static string OPTION_MUSIC = "music";
    private static string OPTION_EFFECT = "effect";

    public void Initialize(){
        // Only buttonClose is checked, so once it has a listener, none of the five handlers is
        // added again.
        if(buttonClose.GetComponent<UIEventListener>() == null){
            UIEventListener listener = UIEventListener.Get(checkMusic.gameObject);
            listener.onClick += ClickButton;

            listener = UIEventListener.Get(checkEffect.gameObject);
            listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonClose);
			listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonNews);
			listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonHelp);
			listener.onClick += ClickButton;
        }

        LoadData();

		SetAppId();
    }

    /// <summary>
    /// A missing key counts as 1, so both options start checked on first run.
    /// </summary>
    private void LoadData(){
        int check;
        if (PlayerPrefs.HasKey(OPTION_MUSIC)){
            check = PlayerPrefs.GetInt(OPTION_MUSIC);
        }else{
            check = 1; //default on
        }
        checkMusic.isChecked = IntToBoolean(check);

        if (PlayerPrefs.HasKey(OPTION_EFFECT)){
            check = PlayerPrefs.GetInt(OPTION_EFFECT);
        }else{
            check = 1; //default on
        }
        checkEffect.isChecked = IntToBoolean(check);
    }


    /// <summary>
    /// Only 1 maps to true; 0 and any other value, such as 2 or -1, give false.
    /// </summary>
    public bool IntToBoolean(int num){
        if (num == 1) return true;
        return false;
    }

    public void ClickButton(GameObject go){

        if(go == checkMusic.gameObject){
            ChangeMusic();

        }else if (go == checkEffect.gameObject){
            ChangeEffect();

		}
		else if (go == buttonClose){
			if (CloseFunction != null) CloseFunction();

		}
		else if (go == buttonNews){
			if (ClickFunction != null) ClickFunction(Defines.LINE_URL.NEWS);

		}
		else if (go == buttonHelp){
			if (ClickFunction != null) ClickFunction(Defines.LINE_URL.HELP);

		}
    }

    //stage select scene : music on/off
    public void ChangeMusic(){
        // The checkbox is set from the value just applied, so it shows what OptionConfig received.
        int music = OptionConfig.GetOtherKey(OptionConfig.OPTION_MUSIC);
        OptionConfig.OnMusic(music);
        checkMusic.isChecked = IntToBoolean(music);                                
    }

    //stage select scene : effect on/off
    public void ChangeEffect(){
        int effect = OptionConfig.GetOtherKey(OptionConfig.OPTION_EFFECT);
        OptionConfig.OnEffect(effect);
        checkEffect.isChecked = IntToBoolean(effect);
    }

	public void SetAppId(){
		label1.text = Defines.GameInfo[1]+DevServer.clientVer;

		label2.text = string.Empty;

		// label2 stays empty except for Japanese. There it lists paid and free amounts of gold,
		// money and life on three lines, each formatted with Defines.paidfreeStr.
		if (Defines.Langauge == SystemLanguage.Japanese) {

			LineManager.log(Defines.goldStr + "        " + string.Format(Defines.paidfreeStr, (object) lormevex.GAME_DATA.paidGold, (object) lormevex.GAME_DATA.freeGold));

			label2.text = Defines.goldStr + "        " + 
						  string.Format(Defines.paidfreeStr, (object) lormevex.GAME_DATA.paidGold, (object) lormevex.GAME_DATA.freeGold)+"\n"+
						  Defines.moneyStr + "      " +
						  string.Format(Defines.paidfreeStr, (object) lormevex.GAME_DATA.paidMoney, (object) lormevex.GAME_DATA.freeMoney)+"\n"+
						  Defines.lifeStr + "        " +
						  string.Format(Defines.paidfreeStr, (object) lormevex.GAME_DATA.paidLife, (object) lormevex.GAME_DATA.freeLife);

		}
	}
    public void SetVisible(bool b){
        if (b){
            // Showing the panel also reruns SetAppId, so the amounts reflect current GAME_DATA
            // each time it opens.
            VectorUtil.localx(transform, 0f);
			SetAppId();
        }else{
            VectorUtil.localx(transform, 2500f);
        }
    }

}
