/*
 * Shows the store with five buy buttons, up to two gold buttons and a close button, plus per-slot
 * labels and sprites for count, price, hot, sale and bonus. Initialize wires the buttons once,
 * shows the gold buttons only for Japanese, and sets every price background sprite by platform.
 * The Set methods write one slot at a time, by index, into the matching array. ClickButton turns
 * each click into a BuyItem or ClickItem value for BuyFunction or ClickFunction, or calls
 * CloseFunction.
 */
using UnityEngine;

public class StorePopup : MonoBehaviour, IPopup
{
    public enum BuyItem
    {
		ONE,
		TWO,
		THREE,
		FOUR,
		FIVE,
    };

    public enum ClickItem
    {
        ONE,
        TWO,
    };

    public delegate void CloseDelegate();
    public delegate void BuyDelegate(BuyItem item);
    public delegate void ClickDelegate(ClickItem item);

    public CloseDelegate CloseFunction = null;
    public BuyDelegate BuyFunction = null;
    public ClickDelegate ClickFunction = null;
	
	public GameObject buttonClose;
	public HeartDisplay heartDisplay;
	
	public GameObject buttonBuy1;
	public GameObject buttonBuy2;
	public GameObject buttonBuy3;
	public GameObject buttonBuy4;
	public GameObject buttonBuy5;

    public GameObject buttonGold1;
    public GameObject buttonGold2;

	public UILabel[] bags;		//개수
	public UILabel[] prices;	//가격
	public UISprite[] hots;		//핫
	public UISprite[] sales;		//할인
    public UILabel[] bonuses;   //보너스 퍼센트
    public UISprite[] pricebgs;

    public void Initialize(){
		
        // Only buttonClose is checked, so the handlers are registered once. buttonGold2 is wired
        // whenever buttonGold1 is assigned.
        if(buttonClose.GetComponent<UIEventListener>() == null){
			UIEventListener listener = UIEventListener.Get(buttonClose);
			listener.onClick += ClickButton;
			
			listener = UIEventListener.Get(buttonBuy1);
			listener.onClick += ClickButton;
			
			listener = UIEventListener.Get(buttonBuy2);
			listener.onClick += ClickButton;
			
			listener = UIEventListener.Get(buttonBuy3);
			listener.onClick += ClickButton;
			
			listener = UIEventListener.Get(buttonBuy4);
			listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonBuy5);
			listener.onClick += ClickButton;

            if (buttonGold1 != null)
            {
                listener = UIEventListener.Get(buttonGold1);
                listener.onClick += ClickButton;

                listener = UIEventListener.Get(buttonGold2);
                listener.onClick += ClickButton;
            }
        }

        SetAddtiveButton();
        SetGoldUnit();
        
    }

    void SetAddtiveButton()
    {
        // Without buttonGold1, both gold buttons are left untouched.
        if (buttonGold1 != null)
        {
            if (Defines.Langauge == SystemLanguage.Japanese)
            {
                buttonGold1.active = true;
                buttonGold2.active = true;
            }
            else
            {
                buttonGold1.active = false;
                buttonGold2.active = false;
            }
        }        
    }


    void SetGoldUnit()
    {
        string str = "shop_coinbg4";

        // Android always gets shop_coinbg3 and iPhone gets it only for Japanese; every other case
        // gets shop_coinbg4.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:

                if (Defines.Langauge == SystemLanguage.Japanese)
                {
                    str = "shop_coinbg3";
                }        
                break;

            case RuntimePlatform.Android:
                str = "shop_coinbg3";
                break;

            default:
                str = "shop_coinbg4";
                break;
        }
        
        for(int i=0; i<pricebgs.Length; i++){
            pricebgs[i].spriteName = str;
        }
    }

	/// <summary>
	/// num indexes prices and must be within its length. The ###,### format prints nothing for 0,
	/// so zero is written as "0"; e.g. 12000 shows as 12,000.
	/// </summary>
	public void SetPrice(int num, int price)
	{
        if (price == 0)
        {
            prices[num].text = "0";
        }
        else
        {
            prices[num].text = string.Format("{0:###,###}", price);
        }
       
	}

	public void SetCash(int num, string price)
	{
        // The price text is shown exactly as given, with no formatting.
        prices[num].text = price;      
    }

	public void SetBags(int num, int piece)
	{
        // A nonzero count gets an x prefix, e.g. 1500 shows as x1,500; zero shows as 0 without the
        // prefix.
        if (piece == 0)
        {
            bags[num].text = "0";
        }
        else
        {
            bags[num].text = string.Format("x{0:###,###}", piece);
        }
	}

	public void SetHot(int num, bool on)
	{
		// Toggles the sprite's enabled flag and leaves its GameObject active.
		hots[num].enabled = on;
	}

	public void SetSale(int num, bool on)
	{
		sales[num].enabled = on;
	}

    public void SetBonus(int num, string per)
    {
        bonuses[num].text = per;
    }

    /// <summary>
    /// Hiding moves the store off to x 2500 instead of deactivating it.
    /// </summary>
    public void SetVisible(bool b){
        if (b){
            VectorUtil.localx(transform, 0f);
        }else{
            VectorUtil.localx(transform, 2500f);
        }
    }

    void ClickButton(GameObject go)
    {
		// buttonGold1 and buttonGold2 may be null; a click then never matches them.
		if(go == buttonClose){
			if (CloseFunction != null) CloseFunction();
			
		}else if(go == buttonBuy1){
			if (BuyFunction != null) BuyFunction(BuyItem.ONE);
			
		}else if(go == buttonBuy2){
			if (BuyFunction != null) BuyFunction(BuyItem.TWO);
	
		}else if(go == buttonBuy3){
			if (BuyFunction != null) BuyFunction(BuyItem.THREE);

		}else if(go == buttonBuy4){
			if (BuyFunction != null) BuyFunction(BuyItem.FOUR);

		}else if(go == buttonBuy5){
			if (BuyFunction != null) BuyFunction(BuyItem.FIVE);

        }else if (go == buttonGold1)
         {
            if (ClickFunction != null) ClickFunction(ClickItem.ONE);
         }
         else if (go == buttonGold2)
         {
             if (ClickFunction != null) ClickFunction(ClickItem.TWO);
        } 
	}
}
