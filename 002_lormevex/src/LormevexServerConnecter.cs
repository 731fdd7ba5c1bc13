/*
 * Queues JSON requests to a game server and sends them one at a time as WWW form posts, then
 * verifies and decodes the replies. The request overloads append a RequestObject to requestList.
 * nextRequest pops the head and starts the _request coroutine only while the state is READY, and
 * that coroutine's finally block sets READY again and pulls the next entry. The seq counter, the
 * two hash keys and the BUSY flag are shared by every request. Failures are reported through
 * onServerReqError with a code, message and level.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using lormevex;

public class LormevexServerConnecter : MonoBehaviour {
	/// <summary>
	/// BUSY from just before the WWW starts until _request's finally block; nextRequest sends
	/// nothing meanwhile.
	/// </summary>
	enum CONNECTER_STATE {READY, BUSY};
	private CONNECTER_STATE state = CONNECTER_STATE.READY;
	
	
	/// <summary>
	/// Receivers get the command, the message (from the server or the ErrorMsgString table), the
	/// code and the table's level; with no receiver set, errors are dropped.
	/// </summary>
	public delegate void ServerRequestError(string cmd, string msg, int errCode, int errLv); //오류메세지, 코드, 레벨
	public ServerRequestError onServerReqError;

	/// <summary>
	/// Sent as the seq field of every post and incremented after each verified reply. After an AUTH
	/// reply it goes back to 1, so the next request carries 1.
	/// </summary>
	private int seqIndex;
	private List<RequestObject> requestList;

	public float severTimeOutDelay = 10.0f;

	static LormevexServerConnecter _instance = null;
	/// <summary>
	/// Set by Awake; before that the getter logs an error and returns null.
	/// </summary>
	public static LormevexServerConnecter instance {
		get {
			if (_instance == null)
			{
				Debug.LogError("LormevexServerConnecter is null");
			}
			return _instance;
		}
	}
	
	public void seqInit() {
		seqIndex = 1; //2013-09-09 sequence 넘버 1부터 시작으로 변경
	}
	
	void Awake() {
		if (requestList == null) {
			requestList  = new List<RequestObject>();
		}		
		_instance = this;
	}

	/// <summary>
	/// The shorter overloads fill in severTimeOutDelay for the timeout, 1 for the retry count and
	/// an empty arg where one is not given.
	/// </summary>
	public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, int retry) {
		request(_cmd, serverURL, data, reqComplete, severTimeOutDelay, retry, string.Empty);
	}

	public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, float timeout, int retry) {
		request(_cmd, serverURL, data, reqComplete, timeout, retry, string.Empty);
	}

	public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, string args, int retry) {
		request(_cmd, serverURL, data, reqComplete, severTimeOutDelay, retry, args);
	}
	
	public void request(string _cmd, string serverURL, object data,  RequestComplete reqComplete) {
		request(_cmd, serverURL, data, reqComplete, severTimeOutDelay, 1, String.Empty);
	}

	public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, float timeout) {
		request(_cmd, serverURL, data, reqComplete, timeout, 1, String.Empty);
	}

	public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, string args) {
		request(_cmd, serverURL, data, reqComplete, severTimeOutDelay, 1, args);
	}

	/// <summary>
	/// A null or empty args leaves arg as string.Empty. The request joins the tail of the queue and
	/// is sent at once only if nothing else is in flight.
	/// </summary>
	public void request(string _cmd, string serverURL, object data,  RequestComplete reqComplete, float timeout, int retryN, string args) {
		RequestObject reqObj = new RequestObject(_cmd, serverURL, data, reqComplete);
		reqObj.timeOut = timeout;
		reqObj.retryN = retryN;
		if(args != null && args != string.Empty) {
			reqObj.arg = args;
		}
		Debug.Log(_cmd + "  " +serverURL);
		requestList.Add(reqObj);
		nextRequest();
	}
	
	
	/// <summary>
	/// Removes the head before starting it, so a request runs once unless _request puts it back.
	/// StartCoroutine runs _request up to its first yield, which on the send path comes after state
	/// becomes BUSY, so several request calls in one frame still go out in order.
	/// </summary>
	void nextRequest() {
		if(state == CONNECTER_STATE.BUSY) return;
		if(requestList.Count <=0) return;
		
		RequestObject NextObjrequestObj = (RequestObject)requestList[0];
		requestList.Remove( NextObjrequestObj );
		StartCoroutine(_request(NextObjrequestObj));
	}
	
	//생성된 패캣을 서버로 전송
	IEnumerator _request(RequestObject reqObj)  {
		// The object has already left the queue when this returns, so it is not sent.
		if(state == CONNECTER_STATE.BUSY) {
			yield break;
		}
		
		// With no network the request fails at once with code 10004, and the queue moves on
		// without the connecter ever becoming BUSY.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			ServerError(reqObj.cmd, 10004);
			nextRequest();
			yield break;
		}
		
		WWWForm form = new WWWForm();
		// The body holds seq, a hash of the JSON made with the to-server key, and the JSON itself.
		form.AddField("seq", seqIndex);
		string jsonStr = JsonWriter.Serialize(reqObj.data);
		form.AddField("hash", getShaStrToS(jsonStr));
		form.AddField("data", jsonStr);
		Debug.Log("cmd : " + reqObj.cmd + "data:\t" + jsonStr);

		float temTimer = 0.0f;
		WWW www = new WWW(reqObj.url, form);
		state = CONNECTER_STATE.BUSY;
		// Each pass waits 0.3 s, so the elapsed count grows by the wait length.
		while(www.isDone == false && www.error == null) {
			// The timer is checked before each wait. With a 10 s timeout the loop makes 34 passes
			// (about 10.2 s) and then breaks.
			if(temTimer >= reqObj.timeOut) {
				break;
			}
			temTimer +=0.3f;
			yield return new WaitForSeconds(0.3f);
		}

		try {
		// Timeout is tested before error and success, so a reply that lands on the last pass still
		// counts as a timeout. retryN is decremented, and the request is put back at the head only
		// while retryN is still above 1. With retry 3 there is a second attempt, and the next
		// timeout gives 10001. With retry 1 or 2 the first timeout fails.
		if(temTimer >= reqObj.timeOut) {
			reqObj.retryN--;
			if(reqObj.retryN > 1) {
				requestList.Insert(0, reqObj);
			} else {
				ServerError(reqObj.cmd, 10001);
			}
		}else if(www.error != null) {
			Debug.Log(www.url +"  "+www.error);
			ServerError(reqObj.cmd, 10001);
			Debug.Log(www.error);
		}else if(www.isDone) {

			// Replies are expected as hash|json. Without a bar the reply is rejected with 10002,
			// and the finally block still runs after the yield break.
			int splitIndex = www.text.IndexOf('|');
			if(splitIndex == -1) {
				Debug.Log("data Err");
				ServerError(reqObj.cmd, 10002);
				yield break;
			}

			string hashStr = www.text.Substring(0,splitIndex);
			string jStr = www.text.Substring(splitIndex +1);
			
			Debug.Log(hashStr +"   "+ jStr);
			BaseJsonObj jObj = JsonReader.Deserialize<BaseJsonObj>(jStr);
			// A missing cmd or a nonzero errCode is read as ToC_ERROR and reported with the
			// server's own code and message. Its errCode is parsed from a string, and no hash is
			// checked on this path.
			if(jObj.cmd == null || jObj.errCode !=0) {
				ToC_ERROR err = JsonReader.Deserialize<ToC_ERROR>(jStr);
				ServerError(err.cmd, int.Parse(err.errCode), err.errMsg);
			} else {
				// Only the success branch checks the hash, which is computed over jStr with the
				// to-client key.
				if(getShaStrToC(jStr) != hashStr) {
					ServerError(reqObj.cmd, 10002);

				} else {
					seqIndex++;
					if(reqObj.cmd == "AUTH") seqInit();
					// The reply's cmd names the class to deserialize into. getPacketType returns
					// null for unknown or disallowed names, which gives 10002.
					Type type = getPacketType(jObj.cmd);
					if(type == null) {
						ServerError(reqObj.cmd, 10002);
					} else {
                    LineManager.log(jStr);
					object bData = JsonReader.Deserialize(jStr, type);
					// Reply types that derive from ToC_PACKETBASE carry back the arg that was
					// given to request.
					if(type.IsSubclassOf(System.Type.GetType("ToC_PACKETBASE"))) {
						ToC_PACKETBASE pb  = (ToC_PACKETBASE) bData;
						pb.arg = reqObj.arg;
					}
					if(reqObj.onReqComplete != null) {
						reqObj.onReqComplete(reqObj.cmd, bData);
					}
					}


				}
			}
			
		}
		} finally {
		// Every way out, a thrown reply or callback too, frees the connecter for the next request.
		www.Dispose();
		state = CONNECTER_STATE.READY;
		nextRequest();
		}
	}

	/// <summary>
	/// A server message replaces the table text when it is non-empty. The level always comes from
	/// the ErrorMsgString entry for the code.
	/// </summary>
	void ServerError(string cmd, int errCode, string _msg) {
		string msg = _msg;
		int errLevel = 0;
		errLevel = ErrorMsgString.getErrStr(errCode).errlevel;
		if(msg == null || msg == string.Empty) {
			msg = ErrorMsgString.getErrStr(errCode).msg;
		} 
		ServerError(cmd, msg, errCode , errLevel);
	}

	void ServerError(string cmd, int errCode) {
		string msg = string.Empty;
		int errLevel = 0;
		msg = ErrorMsgString.getErrStr(errCode).msg;
		errLevel = ErrorMsgString.getErrStr(errCode).errlevel;
		ServerError(cmd, msg, errCode , errLevel);
	}

	void ServerError(string cmd, string msg) {
		ServerError(cmd, msg, -1, 0);
	}

	void ServerError(string cmd, string msg, int errCode, int errLevel) {
		if(onServerReqError != null) {
			onServerReqError(cmd, msg, errCode, errLevel);
		}
	}

	/// <summary>
	/// Only non-abstract, non-interface classes from the assembly holding BaseJsonObj, and not
	/// Unity objects, can be built from a reply's cmd.
	/// </summary>
	Type getPacketType(string cmd) {
		Type type = System.Type.GetType(cmd);
		if(type == null || type.Assembly != typeof(BaseJsonObj).Assembly) return null;
		if(type.IsAbstract || type.IsInterface || typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
		return type;
	}

	Dictionary<string, string> dataParser(string dataStr) {
		if(dataStr == string.Empty)	return null;
		Dictionary<string, string> returnData = new Dictionary<string, string>();
		string[] dataList = dataStr.Split('&');
		foreach(string data in dataList) {
			string[] splitData = data.Split('=');
			returnData.Add(splitData[0],splitData[1]);
		}
		return returnData;
	}
	string getShaStrToC(string str) {
		return getShaStr(str, "TO_CLIENT_HASH_KEY_PLACEHOLDER");
	}
	
	string getShaStrToS(string str) {
		return getShaStr(str, "TO_SERVER_HASH_KEY_PLACEHOLDER");
	}
	/// <summary>
	/// The key is prefixed to the text before hashing, so the hash for each direction depends on
	/// that direction's key.
	/// </summary>
	string getShaStr(string str, string pwd) {
		return SecurityData.SHAstring(pwd  + str);
	}
}


/// <summary>
/// One queued call: its callback, the arg passed back in the reply packet, and the timeout and
/// retry count that _request reads.
/// </summary>
public class RequestObject  {
	public string url = string.Empty;
	public float timeOut = 10f;
	public string cmd = string.Empty;
	public string arg = string.Empty;
	public int retryN = 1;
	public object data = null;
	public RequestComplete onReqComplete;
	
	public RequestObject(string _cmd, string _url, object _data, RequestComplete reqComplete) {
		cmd = _cmd;
		url = _url;
		data = _data;
		onReqComplete = reqComplete;
	}
}
/// <summary>
/// Read first from each reply to choose between the error path and typed decoding.
/// </summary>
public class BaseJsonObj {
	public string cmd;
	public int errCode;
}
