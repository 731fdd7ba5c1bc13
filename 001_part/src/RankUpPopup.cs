/*
 * Plays the rank-up scene for two users: it fills each row's rank, nickname, score and photo, then
 * runs the two animations. Confirm and send-heart clicks go to their callbacks. View turns on the
 * background layer that Initialize turns off, and Complete swaps the two rank labels.
 */
using UnityEngine;
using lormevex;

public class RankUpPopup : MonoBehaviour, IPopup
{
    public delegate void ConfirmDelegate();
    public delegate void SendHeartDelegate();
    public ConfirmDelegate ConfirmFunction;
    public SendHeartDelegate SendHeartFunction;

    public Animation boomanim;
    public Animation listanim;

    public GameObject buttonConfirm;
	public GameObject buttonSendHeart;
    public GameObject layer_bg;

    public UILabel ui_rank1;
    public UILabel ui_rank2;
	public UILabel ui_nickname1;
	public UILabel ui_nickname2;
	public UILabel ui_score1;
	public UILabel ui_score2;
    public FaceDownLoadTexture photo1;
    public FaceDownLoadTexture photo2;
	
	public void Initialize(){
        if(buttonConfirm.GetComponent<UIEventListener>() == null){
			UIEventListener listener = UIEventListener.Get(buttonConfirm);
			listener.onClick += OnClick;
			
			listener = UIEventListener.Get(buttonSendHeart);
			listener.onClick += OnClick;
		}

        // The background starts hidden until View turns it on.
        layer_bg.SetActiveRecursively(false);
	}
		
	void OnClick(GameObject go){
		if(go == buttonConfirm){
			if (ConfirmFunction != null) ConfirmFunction();
			
		}else if(go == buttonSendHeart){
			if (SendHeartFunction != null) SendHeartFunction();
		}
	}
	
	public void SetVisible(bool b){
		if (b){
			VectorUtil.localZero(transform);
		} else {
			VectorUtil.localx(gameObject.transform, 1000f);
		}
	}
	
	public void Play(GameUser user1,GameUser user2, int myrank){
		ui_nickname1.text = Defines.CutNickname(user1.nickname);
		ui_nickname2.text = Defines.CutNickname(user2.nickname);
        // Scores use thousands separators, e.g. 1234567 shows as 1,234,567.
        ui_score1.text = string.Format("{0:#,###,###}", user1.recentScore);
        ui_score2.text = string.Format("{0:#,###,###}", user2.recentScore);
        // user1 is labeled myrank and user2 the next rank; e.g. myrank 3 shows 3 and 4.
        ui_rank1.text = myrank.ToString();
        ui_rank2.text = (myrank + 1).ToString();

        photo1.url = user1.image_url;
        photo1.size = 110f;
        photo1.stackDownload();

        photo2.url = user2.image_url;
        photo2.size = 110f;
        photo2.stackDownload();

		SetVisible(true);

        boomanim.Play();
        listanim.Play();
	}

    void View()
    {
        layer_bg.SetActiveRecursively(true);
    }

    /// <summary>
    /// Swaps the two rank texts, e.g. 3 and 4 become 4 and 3, so the ranks change places between
    /// the rows.
    /// </summary>
    void Complete() { 
        string t = ui_rank2.text;
        ui_rank2.text = ui_rank1.text;
        ui_rank1.text = t;
    }

}
