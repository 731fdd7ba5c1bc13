using UnityEngine;

/// <summary>
/// One animated sprite inside c_tk2dAnimatedSpriteBatcher: what was copied from its
/// tk2dAnimatedSprite, plus the clip playback the batcher runs each frame. A clip that does not
/// loop marks the sprite isKillMe when it ends, and the batcher drops it.
/// </summary>
[System.Serializable]
public class Custom_BatchedAnimateSprite
{
	public string name;
	public Color color = Color.white;
	public Vector3 localScale = Vector3.one;
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public int spriteId = 0;
	public tk2dSpriteCollectionData collection;
	public bool alwaysPixelPerfect = false;

	public tk2dSpriteAnimation anim;
	public int clipId = 0;
	public bool playAutomatically = false;
	public bool createCollider = false;

	public bool renderable = true;
	public bool isVisible = true;
	public bool useOutline = false;
	public bool isKillMe = false;

	bool isPlay = false;
	float clipTime = 0f;

	public void init()
	{
		clipTime = 0f;
		isPlay = playAutomatically && anim != null;
		if(isPlay)
			SetFrame(0);
	}

	/// <summary>
	/// Moves the clip on by this frame's time at the clip's frames per second.
	/// </summary>
	public void updateInfo()
	{
		if(!isPlay)
			return;

		tk2dSpriteAnimationClip clip = anim.clips[clipId];
		clipTime += Time.deltaTime * clip.fps;
		int frame = (int)clipTime;
		if(frame >= clip.frames.Length)
		{
			if(clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop)
			{
				isPlay = false;
				isKillMe = true;
				return;
			}
			clipTime %= clip.frames.Length;
			frame = (int)clipTime;
		}
		SetFrame(frame);
	}

	void SetFrame(int frame)
	{
		tk2dSpriteAnimationFrame f = anim.clips[clipId].frames[frame];
		collection = f.spriteCollection;
		spriteId = f.spriteId;
	}
}
