using UnityEngine;

public class LoadingAnimation : MonoBehaviour {
	public UISpriteAnimationCustom spriteAnimation;
	public UISprite sprite;

	public UIAtlas atlas1;
	public UIAtlas atlas2;

	void Start () {
		spriteAnimation.OnComplete = ChangeAnimation;
	}

	/// <summary>
	/// Runs each time the animation completes, swapping between the two atlases and restarting from
	/// the same sprite name, so each atlas must contain a sprite with that name.
	/// </summary>
	void ChangeAnimation () {
		if(sprite.atlas == atlas1) {
			sprite.atlas = atlas2;
			sprite.spriteName = "lording1";
		}
		else {
			sprite.atlas = atlas1;
			sprite.spriteName = "lording1";
		}
	}
}
