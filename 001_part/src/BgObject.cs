/*
 * Animates one decorative background sprite according to its Type. SelectType must run before
 * movement: it records the starting position, local position and scale, rolls size, alpha and
 * per-frame speeds in SetProperty, applies size and alpha, and rescales world y by ratio/bgspeed.
 * While isPlay is set and DevServer.gamePause is clear, Update wraps x across a band of ±(320 +
 * scale). It then adds fixed per-frame x, y and rotation steps, or, for FISH, runs the leaping arc
 * in MoveFish. Reset restores the recorded position and scale.
 */
using UnityEngine;

public class BgObject : MonoBehaviour
{
    public enum Type
    {
        CLOUD,
        SNOW,
        STAR,
        FISH,
		PENGUIN,
		CLOUD_FIX,
		FIX,
		BIRD,
    }

    private UISprite sprite;
    public GameObject effectAnim;
    public float ratio = 1.0f;
	
	private float bgspeed = 0.3f;

    private Vector3 mypos;
	private Vector3 mylocalpos;
    private Vector3 myscale;
    private Vector3 prevpos = Vector3.zero;

    private float speedx = 0.2f;
    private float speedy = 0f;
    private float speedr = 0f;

    private float alpha = 1.0f;
    private float size = 1.0f;

    public Type type;

	private bool _isPlay = false;
    public bool isPlay
    {
        get { return _isPlay; }
        set { _isPlay = value; }
    }

    void Awake() 
    {
        sprite = this.gameObject.GetComponent<UISprite>();
    }

    public void SelectType()
    {
        mypos = this.gameObject.transform.position;
		mylocalpos = this.gameObject.transform.localPosition;
        myscale = this.gameObject.transform.localScale;
        SetProperty();
        Vector3 getScale = this.gameObject.transform.localScale;
        this.gameObject.transform.localScale = new Vector3(getScale.x * size, getScale.y * size, 1f);
        sprite.alpha = alpha;
		
		// Parallax spread: y is multiplied by ratio/0.3, so with ratio 1 a sprite at y 90 moves to
		// 300.
		float inity = this.transform.position.y * (ratio/bgspeed);
        VectorUtil.y(this.transform, inity);
    }

    public void Reset()
    {
        this.gameObject.transform.position = mypos;
        this.gameObject.transform.localScale = myscale;
    }

    void SetProperty()
    {
        switch(type) 
        {
            case Type.CLOUD:
                // Integer Random.Range excludes its maximum, so size runs from 1.0 to 1.5. speedx
                // = size²·0.2 then runs from 0.2 to 0.45.
                size = Random.Range(10, 16) * 0.1f;
                alpha = 1f;
                speedx = size*size*0.2f;
                speedy = .0f;
                speedr = 0f;
                SetDirection();
                break;
			case Type.CLOUD_FIX:
				size = 1f;
				// Fixed types keep whatever alpha the sprite already has.
				alpha = sprite.alpha;
				speedx = 0f;
				speedy = 0f;
				speedr = 0f;
                SetDirection();
				break;
			case Type.SNOW:
                // Snow size runs from 0.5 to 1.0, giving alpha 0.1 to 0.6 and a fall of 1.0 to 1.5
                // per frame. Larger flakes are more opaque and faster.
                size = Random.Range(5, 11) * 0.1f;
                alpha = size - 0.4f;
                speedx = 0.05f;
                speedy = -0.5f - size;
                speedr = 0.5f;
                SetDirection();
                break;
            case Type.STAR:
                size = 1f;
                alpha = 1f;
                speedx = 0f;
                speedy = 0f;
                speedr = 0.5f;
                break;
            case Type.FISH:
                size = 1f;
                alpha = 1f;
                // Fish get integer speeds, 3 to 9 sideways and 10 to 19 upward. They start hidden
                // until MoveFish launches them.
                speedx = Random.Range(3, 10);
                speedy = Random.Range(10, 20);
                speedr = 0f;
                SetDirection();
                this.sprite.enabled = false;
                break;
            case Type.PENGUIN:
                size = 1f;
                alpha = 1f;
                speedx = 0f;
                speedy = 0.5f;
                speedr = 0f;
                break;
			case Type.FIX:
                size = 1f;
                alpha = sprite.alpha;
                speedx = 0f;
                speedy = 0f;
                speedr = 0f;
                SetDirection();
                break;
			case Type.BIRD:
                size = 1f;
                alpha = 1f;
                speedx = -0.5f;
                speedy = 0.1f;
                speedr = 0f;
                break;
        }
    }

    void SetDirection()
    {
        // Each of speedx and speedr flips sign on its own 50% roll.
        if (Random.Range(0, 2) == 0)
        {
            speedx = -speedx;
        }
        if (Random.Range(0, 2) == 0)
        {
            speedr = -speedr;
        }
    }

    void Update()
    {
        if(!DevServer.gamePause && isPlay)
        {
            Vector3 getpos = this.gameObject.transform.position;
            // Past 320 + scale.x on the right, the sprite jumps to the left edge, and the mirror
            // rule applies on the left. The second check rereads the position after the first may
            // have moved it.
            if (getpos.x > 320 + myscale.x)
            {
                VectorUtil.x(this.transform, -320 - myscale.x);
            }

            Vector3 getpos2 = this.gameObject.transform.position;
            if (getpos2.x < -320 - myscale.x)
            {
                VectorUtil.x(this.transform, 320 + myscale.x);
            }

            switch(type) {
                case Type.FIX:
                case Type.BIRD:
                case Type.PENGUIN:
				case Type.CLOUD_FIX:
                case Type.CLOUD:
                case Type.SNOW:
                case Type.STAR:
                    if (speedx != 0)
                    {
                       VectorUtil.addx(this.transform, speedx);
                    }

                    if (speedy != 0)
                    {
                       VectorUtil.addy(this.transform, speedy);
                    }

                    if (speedr != 0)
                    {
                       VectorUtil.RotateAddZ(this.transform, speedr);
                    }

                    break;
                // Only FISH reaches the default branch, and it moves only while Time.timeScale is
                // exactly 1.
                default:
                    if (Time.timeScale == 1f)
                        MoveFish();
                    break;
            }
        }
    }
    
    void UpdateTween(float fnum)
    {
       // Alpha follows the square of the tween value while scale follows it linearly, so 0.5 gives
       // alpha 0.25 at half size.
       sprite.alpha = fnum*fnum;
       this.gameObject.transform.localScale = new Vector3(myscale.x * (fnum / 1f),myscale.y * (fnum / 1f), myscale.z);
    }

    void MoveFish()
    {
        if (sprite.enabled)
        {
            // Speedy drops by 1 before each step, so a launch at 15 rises 14, 13, and so on. It
            // peaks around the fifteenth frame and then falls, tracing a parabola.
            speedy--;
            VectorUtil.addx(this.transform, speedx);
            VectorUtil.addy(this.transform, speedy);
        }

        // The z angle points along the vector from the new position back to the previous one. The
        // zero check skips the first frame, when no previous position is stored.
        if (prevpos != Vector3.zero)
        {
            float xx = prevpos.x - this.transform.localPosition.x;
            float yy = prevpos.y - this.transform.localPosition.y;
            float angle = Mathf.Atan2(yy, xx) * 180 / Mathf.PI;
            this.transform.eulerAngles = new Vector3(0f, 0f, angle);
        }
        prevpos = this.transform.localPosition;

        // Dropping below the starting local y ends the leap and hides the fish. The dive effect
        // plays once, because PlayDiveAnimation is called only if the sprite was still shown.
        if (this.transform.localPosition.y < mylocalpos.y)
        {
			if(sprite.enabled)
			{
              PlayDiveAnimation(this.transform.position);
			}
            this.sprite.enabled = false;
        }

        if (!sprite.enabled) 
        {
            // A hidden fish relaunches from where it is, with a 1-in-150 chance per frame, about
            // 150 frames on average. SetProperty rerolls its speeds, and the y scale is flipped
            // when it heads right.
            if (Random.Range(0, 150) == 0)
            { 
                PlayDiveAnimation(this.transform.position);
                this.transform.localEulerAngles = Vector3.zero;
                SetProperty();
                if (speedx > 0)
                {
                    this.transform.localScale = new Vector3(myscale.x, -myscale.y, myscale.z);
                }
                else
                {
                    this.transform.localScale = new Vector3(myscale.x, myscale.y, myscale.z);
                }
                this.sprite.enabled = true;
            }
        }
    }

    void PlayDiveAnimation(Vector3 v)
    {
        if (effectAnim != null)
        {
            UISpriteAnimationCustom anim = effectAnim.GetComponent<UISpriteAnimationCustom>();
            // This also enables the fish sprite, and callers set sprite.enabled afterwards to the
            // state they need.
            this.sprite.enabled = true;
            anim.loop = false;
            anim.Stop();
            anim.Rewind();
            anim.Play();

            effectAnim.transform.position = v;
            // The effect takes the given world position but a local z of 0.
            VectorUtil.localz(effectAnim.transform, 0);
        }
    }
}
