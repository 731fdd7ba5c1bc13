using System.Collections;
using UnityEngine;

/// <summary>
/// The notice popup's picture: downloads url into this UITexture, shown height units high with
/// the picture's own aspect ratio. Like FaceDownLoadTexture, it draws with its own copy of sMat.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class EventImageDownLoader : MonoBehaviour
{
	public string url = string.Empty;
	public int height;

	public Material sMat;

	Material mMat;
	Texture2D mTex;

	public void startDownload()
	{
		RemoveImage();
		StartCoroutine(_doDownLoad());
	}

	IEnumerator _doDownLoad()
	{
		WWW www = new WWW(url);

		yield return www;

		// As for faces, 10 pixels wide or less is taken as a failed download.
		Texture2D tex = www.texture;
		if(tex != null && tex.width > 10)
		{
			mTex = tex;
			mMat = new Material(sMat);
			mMat.mainTexture = mTex;

			UITexture ut = GetComponent<UITexture>();
			ut.material = mMat;
			transform.localScale = new Vector3(height * (float)mTex.width / (float)mTex.height, height, 1f);
			ut.enabled = true;
		}
		www.Dispose();
	}

	/// <summary>
	/// Hides the picture and destroys its texture and material.
	/// </summary>
	public void RemoveImage()
	{
		GetComponent<UITexture>().enabled = false;

		if(mMat != null)
		{
			DestroyImmediate(mMat);
			mMat = null;
		}
		if(mTex != null)
		{
			DestroyImmediate(mTex);
			mTex = null;
		}
	}
}
