using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads profile pictures through one shared static queue so that only one download runs at a time,
/// and reuses textures already stored in PhotoPool.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class FaceDownLoadTexture : MonoBehaviour {

	
	static public List<FaceDownLoadTexture> downloadStack = null;
	
	public string url = string.Empty;
	
	public Material sMat;
	public Material mMat;
	
	[HideInInspector]
	public float size;
	
	Texture2D mTex;
	
	UITexture  _ut;	
	
	private UITexture ut{
		get{
			if ( _ut == null ){
				_ut = GetComponent<UITexture>();	
			}			
			return _ut;
		}		
	}
	
	/// <summary>
	/// Clears pending work and the busy flag, for example on a scene change, when a coroutine
	/// stopped mid-download would otherwise leave the flag set.
	/// </summary>
	public static void init(){		
		if( downloadStack == null ){
			downloadStack = new List<FaceDownLoadTexture>();
		}
		downloadStack.Clear();
		isStackDownload = false;
	}
		
	void Start () {
		
		if( downloadStack == null ){
			downloadStack = new List<FaceDownLoadTexture>();	
		}
		
		// Each instance gets its own material copy so that setting a texture does not change every
		// face sharing sMat.
		mMat = new Material(sMat);
		
		if( url != null &&  url != string.Empty ){
			addStack();
		}
	}
	
	public void ready(){
		
		// Only the picture this face downloaded itself is destroyed; one taken from PhotoPool is
		// shared with other faces.
		if (ut.material != null && ut.material.mainTexture == mTex) {
			DestroyImmediate (ut.material.mainTexture);
		}
		
		ut.enabled = false;		
	
		if(PhotoPool.instance.getTexture (url) != null) {
			if(mMat == null) {
				mMat =  new Material(sMat);			
			}

            mMat.mainTexture = PhotoPool.instance.getTexture(url);
			ut.material = mMat;

			// A size of 0 means the default 78×78 scale.
			if( size == 0 ){
				transform.localScale = new Vector3( 78 , 78 , 1 );
			} else {
				transform.localScale = new Vector3( size , size , 1 );
			}
			
			ut.enabled = true;
		}
	}
	
	public void addStack(){
		if( downloadStack == null ) {
			downloadStack = new List<FaceDownLoadTexture>();
		}
			
		if(url == null  || url == string.Empty) {
			nextDown ();
		}
		
		if(PhotoPool.instance.getTexture (url) != null) {
			if(mMat == null) {
				mMat =  new Material(sMat);			
			}

            mMat.mainTexture = PhotoPool.instance.getTexture(url);
			ut.material = mMat;
			
			if( size == 0 ){
				transform.localScale = new Vector3( 78 , 78 , 1 );
			} else {
				transform.localScale = new Vector3( size , size , 1 );
			}
			
			ut.enabled = true;
			
			nextDown();
		} else {
			// Queues this instance, then tries to start the queue; when a download is already
			// running, nextDown returns and the entry waits.
			if( url != string.Empty ) downloadStack.Add(this);
			
			nextDown();	
		}
	}
	
	public void nextDown(){
		if(downloadStack.Count <= 0) return;
		
		if( isStackDownload == false ){
			FaceDownLoadTexture item = downloadStack[0];
			downloadStack.Remove(item);
			
			// Entries destroyed while queued compare equal to null under Unity's equality check
			// and are skipped recursively.
			if( item == null || item.url == string.Empty ){
				nextDown();
				return;
			}
			item.stackDownload();
		}
	}
	
	
	public static bool isStackDownload = false;
	bool isDownloading = false;

	public void stackDownload(){				
		// Some URLs containing "404" are skipped; the queue moves on to the next entry.
		if(url.IndexOf("404") != -1 && url.IndexOf("r=") == -1) {
			nextDown();
			return;
		}
		
		if(PhotoPool.instance.getTexture (url) != null) {
			if(mMat == null) {
				mMat =  new Material(sMat);			
			}

            mMat.mainTexture = PhotoPool.instance.getTexture(url);
			ut.material = mMat;

			if( size == 0 ){
				transform.localScale = new Vector3( 78 , 78 , 1 );
			} else {
				transform.localScale = new Vector3( size , size , 1 );
			}
			
			ut.enabled = true;
			
			nextDown();
		}
		else {
			StartCoroutine(_doDownLoad());
		}
	}
	
	
	public IEnumerator _doDownLoad() {
		isStackDownload = true;
		isDownloading = true;
		string downloadUrl = url;
		WWW www = new WWW(url);
		
		yield return www;
		isDownloading = false;
		
		// A URL given to this face while the download ran is sent through addStack, so it is
		// queued rather than shown with the old picture; a redirect of the same URL is accepted.
		if( downloadUrl != url ){
			www.Dispose();
			isStackDownload = false;
			addStack();
			yield break;
		}

		// Textures 10 pixels wide or narrower are treated as failed or placeholder images and are
		// not cached.
		if(www.texture != null && www.texture.width > 10) {

		mTex = www.texture;
		PhotoPool.instance.setTexture(url,www.texture);
		if(mTex != null && mTex.width > 10){
			mMat.mainTexture = mTex;
			if( www.isDone ) {
				ut.material = mMat;
				if( size == 0 ){
					transform.localScale = new Vector3( 78 , 78 , 1 );
				} else {
					transform.localScale = new Vector3( size , size , 1 );
				}
			}
		}
		
		ut.enabled = true;
		
		www.Dispose();
		
		isStackDownload = false;
		nextDown();
		}
		else if(www.texture.width <= 10) {
			www.Dispose();
		
			isStackDownload = false;
			nextDown();
		}
	}
	
	/// <summary>
	/// mTex is this face's own copy: PhotoPool keeps another texture, since each read of
	/// www.texture makes a new one. A download stopped by the destroy frees the queue for the
	/// next face.
	/// </summary>
	void OnDestroy(){
		if(mMat != null) {
			DestroyImmediate(mMat);
		}
		
		if(mTex != null ) {
			DestroyImmediate(mTex);
		}

		if(isDownloading) {
			isStackDownload = false;
			nextDown();
		}
	}
}
