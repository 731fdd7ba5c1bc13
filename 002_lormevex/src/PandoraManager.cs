/*
 * Bridges the game to the Android activity for store purchases, device info and review links.
 * Awake calls init, which takes the current activity from UnityPlayer and picks the StoreInfo
 * whose targetStore matches _targetStore. Later calls map item names to store ids through that
 * entry and call Java methods on the activity. Private string-taking methods such as setDeviceInfo
 * fill public fields from what they receive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PandoraManager:MonoBehaviour {
	public delegate void PurchaseSuccessDelegate(string itemID);
	public delegate void PurchaseFailDelegate(string msg);
	public delegate void PurchaseAuthProgress(string kind, string signedData, string signature);
	
	private static PandoraManager _instance;
	
	private StoreInfo _currentStoreInfo;
	AndroidJavaObject _activity;
	
	/// <summary>
	/// The default list has one entry each for AppStore, GooglePlay, Tstore and SamSung;
	/// getStoreInfo returns the first entry that matches.
	/// </summary>
	public StoreInfo[] storeinfoList = { new StoreInfo(Store.AppStore), new StoreInfo(Store.GooglePlay), new StoreInfo(Store.Tstore) 
		,new StoreInfo(Store.SamSung)};
	public string androidLog = "No Log";
	
	public PurchaseSuccessDelegate onPurchaseSuccess;
	public PurchaseFailDelegate onPurchaseFail;
	public PurchaseAuthProgress onPurchaseAuth;
	
	/// <summary>
	/// A change to true through isAbleReceivePurchase calls tryBillingAuth.
	/// </summary>
	bool _isAlbeReceivePurchase = false;
	
	public Store _targetStore = Store.Tstore;
	public string _publicKey = string.Empty;
	public string OSversion = "0.0",DEVICENAME = "UNKNOWN",MACAddress = string.Empty, AccountInfo = string.Empty;
	public string appID = string.Empty;
	public string appReviewID = string.Empty;
	
	/// <summary>
	/// Filled separately by _SecBillingSignedData and _SecBillingSignature, each of which then
	/// calls tryBillingAuth.
	/// </summary>
	string signedData = string.Empty, signature = string.Empty;
	List<string> transactionList = new List<string>();
	
	#region push variable
	public bool isUsePush = true;
	public string sendID_android = "PUSH_SENDER_ID_PLACEHOLDER";
	public string push_appID = "pandora";
	public string push_RegID = string.Empty;
	#endregion
	
	#region singleton logic
	/// <summary>
	/// Set in Awake after init; earlier reads log an error and return null.
	/// </summary>
	public static PandoraManager instance {
		get {
			if (_instance == null)
			{
				Debug.LogError("NULL Instace..PandoraManager");
			}
			return _instance;
		}
	}
	#endregion
	#region property
	public AndroidJavaObject activity {
		get{
			return _activity;
		}
	}
	#endregion
	
	/// <summary>
	/// AppStore links use appReviewID, while GooglePlay and Tstore use the current StoreInfo's
	/// appID. Any other store leaves the string empty, and nothing opens.
	/// </summary>
	public void gotoReview()
	{
		if( _currentStoreInfo == null ) {
			Debug.LogError ("_currentStoreInfo is NULL");
			return;
		}		
	
		string _gotostr = string.Empty;
		switch (_targetStore) {
		case Store.AppStore :
			_gotostr = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appReviewID;
			break;
		case Store.GooglePlay :
			_gotostr = "market://details?id="+_currentStoreInfo.appID;
			break;
		case Store.Tstore :
			// appID needs at least two characters, since its first two are dropped after the "00"
			// prefix.
			_gotostr = "http://tsto.re/00" + _currentStoreInfo.appID.Substring(2);
			break;
		}
		if(_gotostr == string.Empty) {
			return;
		}
		Application.OpenURL(_gotostr);
	}
	
	void Awake () {
		init();
		_instance = this;
   
	}
	
	void Start () {
	}

	
	void pushServerInit() {
	}
	void pushRegID(string regID) {
	}

	/// <summary>
	/// Needs the Android UnityPlayer class. _currentStoreInfo is null when no entry matches
	/// _targetStore, and the methods that check it then log and return.
	/// </summary>
	public void init() {
		//assign activity here.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		_currentStoreInfo = getStoreInfo();
    }
	StoreInfo getStoreInfo() {
		foreach (StoreInfo storeinfo in storeinfoList) {
			if(storeinfo.targetStore == _targetStore) {
				return storeinfo;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Linear search of the current store's items; the literal "err" signals no match, here and in
	/// getItemName.
	/// </summary>
	string getItemID(string name) {
		foreach(IPAItemInfo itemInfo in _currentStoreInfo._itemID) {
			if(itemInfo.name == name) {
				return itemInfo.id;
			}
		}
		return "err";
	}

	string getItemName(string itemID) {
		foreach(IPAItemInfo itemInfo in _currentStoreInfo._itemID) {
			if(itemInfo.id == itemID) {
				return itemInfo.name;				
			}
		}
		return "err";
	}
	
	public void getDeviceInfo() {
		activity.Call("getDeviceInfo");
    }
	
	public void sendMessage(string message) {
		AndroidLog(message);
		Debug.LogWarning("sendMessage");
        activity.Call("echoMessage", message);
    }
	
	public void showAd() {
    }
	
	public void initIAPStore() {	
		if( _currentStoreInfo == null ) {
			Debug.LogError ("_currentStoreInfo is NULL");
			return;
		}

		initIAPStore(_targetStore, _currentStoreInfo.appID);
	}
	
	
	public void initIAPStore(Store store, string id) {
	}
	
	public void inAppBillingAuth(string itemName) {
		inAppBillingAuth(itemName, string.Empty);	
	}
	public void inAppBillingAuth(string itemName, string uid) {
	}
	
	
	
	/// <summary>
	/// Only GooglePlay sends a restore call; other stores do nothing.
	/// </summary>
	public void resotreIAP() {
		Debug.Log ("restoreIAP");
		if(_targetStore == Store.GooglePlay) {
			activity.Call("restoreIAP","g");
		}
		
		
	}
	
	public void iapConfirmNotification(string notifyIDs) {
		Debug.Log ("iapConfirmNotification");
		activity.Call("confirmNotification",notifyIDs);
	}

	public void iapConfirm_ios(string transactionID) {

	}
	
	public void inAppBilling(string itemName) {
		
		if( _currentStoreInfo == null ) {
			Debug.LogError ("_currentStoreInfo is NULL");
			return;
		}
		
		
		string itemID = getItemID(itemName);
		// An unknown name only logs, and "err" is still passed on as the item id.
		if(itemID == "err") {
			Debug.LogError(itemName +" is not found");		
		}

		inAppBilling(_targetStore, itemID);
		
	}
	
	 /// <summary>
	 /// Maps the store to a one-letter code for purchaseItem. AppStore falls back to "g", the same
	 /// as GooglePlay.
	 /// </summary>
	 public void inAppBilling(Store store, string itemID) {
		string storeCode = "g";
		if(store == Store.GooglePlay) {
			storeCode = "g";
		} else if(store == Store.Tstore) {
			storeCode = "t";
		} else if(store == Store.SamSung) {
			storeCode = "s";
		}
		activity.Call("purchaseItem", new object[]{storeCode, itemID});
	}

	public bool isAbleReceivePurchase{
		get{
			return _isAlbeReceivePurchase;
		}
		set{
			// Setting the same value does nothing; only a change from false to true calls
			// tryBillingAuth.
			if(_isAlbeReceivePurchase == value){
				return;
			}
			_isAlbeReceivePurchase = value;
			if(_isAlbeReceivePurchase){
				tryBillingAuth();
			}
		}
	
	}
	
	
	
	void _SecBillingSignedData(string _signedData) {
		signedData = _signedData;
		tryBillingAuth();
	}
	
	void _SecBillingSignature(string _signature) {
		signature = _signature;
		tryBillingAuth();
	}
	
	void tryBillingAuth() {
	}
	
	/// <summary>
	/// Expects at least five bar-separated fields with the device name first. For "A|B|C|D|E",
	/// DEVICENAME is A, OSversion B, MACAddress C, AccountInfo D and appID E. Fewer fields throw
	/// IndexOutOfRangeException.
	/// </summary>
	void setDeviceInfo(string msg) {
		string [] msgList =  msg.Split('|');
		OSversion = msgList[1];
		DEVICENAME = msgList[0];
		MACAddress = msgList[2];
		AccountInfo = msgList[3];
		appID = msgList[4];
	}
	
	void AndroidLog(string newAndroidLog) {
		androidLog = newAndroidLog;
	}
	
	/// <summary>
	/// Returns the live list rather than a copy.
	/// </summary>
	public List<string> getPurchasedTransaction() {
		return transactionList;
	}

	void itemPurchase_Complete_AUTH(string transactionData) {
	}
	
	void itemPurchase_Complete(string itemID) {
	}
	
	void itemPurchase_Error(string err) {
	}
}

/// <summary>
/// Per-store settings edited in the inspector; name is taken from the store enum and hidden.
/// </summary>
[Serializable]
public class StoreInfo {
	[HideInInspector]
	public string name;
	public string appID = "empty";
	public Store targetStore = Store.Tstore;
	public List<IPAItemInfo> _itemID = new List<IPAItemInfo>();
	
	public StoreInfo(Store s) {
		name = s.ToString();
		targetStore = s;
	}
}

/// <summary>
/// Pairs a game-side item name with a store product id; getItemID and getItemName search these in
/// both directions.
/// </summary>
[Serializable]
public class IPAItemInfo {
	public string name = "new Item";
	public string id = "none";
}
