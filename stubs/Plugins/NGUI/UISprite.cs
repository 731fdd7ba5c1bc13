// Stand-in for NGUI: UISprite (a named image of an atlas) and its sliced and filled kinds.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";
	UIAtlas.Sprite mSprite;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; mSprite = null; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; mSprite = null; } }

	/// <summary>The atlas entry drawn, looked up again after a change of name or atlas (or when forced).</summary>
	public void UpdateUVs(bool force)
	{
		if (force || mSprite == null) mSprite = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Sizing is the transform's scale: the image's pixel size from the atlas.</summary>
	public void MakePixelPerfect()
	{
		UpdateUVs(false);
		if (mSprite == null) return;
		transform.localScale = new Vector3(Mathf.Round(mSprite.outer.width), Mathf.Round(mSprite.outer.height), 1f);
	}
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }
