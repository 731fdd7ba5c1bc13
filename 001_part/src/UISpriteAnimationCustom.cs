using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sample script showing how easy it is to implement a sprite animation using UISprite.
/// </summary>

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationCustom : MonoBehaviour
{
	public int mFPS = 30;
	public string mPrefix = string.Empty;
	
	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	List<string> mSpriteNames = new List<string>();

	public delegate void CompleteDelegate();
	public CompleteDelegate OnComplete;

	public delegate void UpdateDelegate();
	public UpdateDelegate OnUpdate;

	bool _destroy = false;
	bool _isAutoRewind = false;
	
	bool _loop = true;
	bool _isPlay = true;

	public bool loop { get { return _loop; } set { _loop = value; } }

	public bool isPlay { get { return _isPlay; } }
	
	public bool isAutoRewind { set { _isAutoRewind = value; } }
	
	public bool destroy { get { return _destroy; } set { _destroy = value; } }
	
	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	
	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>
	
	void Start () { RebuildSpriteList(); }
	
	/// <summary>
	/// Advance the sprite animation process.
	/// </summary>
	
	void Update ()
	{
		if (!_isPlay) return;
		
		// A single-frame sprite never advances and so never fires OnComplete.
		if (mSpriteNames.Count > 1 && Application.isPlaying)
		{
			mDelta += Time.deltaTime;
			// With mFPS at 0 or below, rate is 0, so every frame with a positive delta advances
			// one sprite.
			float rate = (mFPS > 0f) ? 1f / mFPS : 0f;
			
			if (rate < mDelta)
			{
				if(OnUpdate != null) {
					OnUpdate();
				}
				// Carries the remainder over instead of resetting, but only one frame advances per
				// Update, even after a long hitch.
				mDelta = (rate > 0f) ? mDelta - rate : 0f;

				
				if(mIndex >= mSpriteNames.Count - 1) {
					mIndex = 0;
					// Stop runs before OnComplete, so the callback sees isPlay false on
					// non-looping playback.
					if(!_loop){ Stop(); }
					if(OnComplete != null) {
						OnComplete();
						// Self-destruction happens only when an OnComplete handler is set.
						if( destroy ){
							Stop();
							Destroy(gameObject);
						}
					}
				}
				else
				{
					++mIndex;
				}
				mSprite.spriteName = mSpriteNames[mIndex];
			}
		}
	}
	
	/// <summary>
	/// Throws if the sprite list is empty.
	/// </summary>
	public void Rewind()
	{
		mDelta = 0;
		mIndex = 0;
		
		mSprite.spriteName = mSpriteNames[mIndex];
	}
	
	public void Play()
	{
		Rewind();

		if (mSprite != null) mSprite.enabled = true;
		_isPlay = true;
		
	}
	
	public void Stop()
	{
		_isPlay = false;

		if (mSprite != null)
		{
			if(!_isAutoRewind)
			{
				mSprite.enabled = false;
			}
			else
			{
				Rewind();
			}
		}
	}
	
	public int currentFrame { get { return mIndex; } }
	
	public int totalFrame { get { return mSpriteNames.Count; } }
	
	/// <summary>
	/// Rebuild the sprite list after changing the sprite name.
	/// </summary>
	
	public void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UIAtlas.Sprite sprite = sprites[i];

				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}

			// Sorting is ordinal by name, so "f10" sorts before "f2"; frame names need zero
			// padding to play in order.
			mSpriteNames.Sort();
		}
	}
}
