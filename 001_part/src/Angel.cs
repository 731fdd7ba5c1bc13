/*
 * Drives a character that swings left and right along a sine curve while easing vertically toward
 * a target height, and animates its body and two hand sprites. Initialize must run first: it reads
 * start values from Defines, places the object, hooks the body animation's frame and completion
 * callbacks and selects IDLE. Each unpaused Update then eases y toward nowY, advances the swing
 * phase while isMove is set, and runs the hand motion for the SAD and END states. The carried box
 * is a separate object, and the SetBox methods forward to its Box component.
 */
using UnityEngine;

public class Angel : MonoBehaviour
{
    public enum AnimationType
    {
        IDLE,
        HAPPY,
		SAD,
		SUPRISE,
		END,
    }
    public GameObject box;
    public GameObject image;
    public UISpriteAnimationCustom animBody;
	public UISprite handLeft;
	public UISprite handRight;
	private bool isMove = false;
	/// <summary>
	/// Target world y. ChangeStair eases the transform toward it each frame, and UpStair and
	/// UpBalance raise it.
	/// </summary>
	private int nowY;
	private Sfloat tx = 0.0f;
    private Sfloat time = 0.0f;
    /// <summary>
    /// Swing phase added per 1/40 second of frame time. SpeedUp raises it by Defines.AngelSpeedAdd.
    /// </summary>
    private Sfloat normaltime = 0.0f;
    private int distance			= 140;
    private int startY				= -150;

	/// <summary>
	/// Frame counter for OnHandMotion's hand toggling, reset to 0 after each toggle.
	/// </summary>
	private int hand_count			= 0;
	private AnimationType status;
	
	string characterName			= "angel";
    string motion_idle      		= "_1_";
    string motion_happy     		= "_2_";
	string motion_end       		= "_2_";
    string motion_sad       		= "_3_";
	string motion_suprise			= "_4_";

    string hand_down      			= "_hand_1";
    string hand_up     				= "_hand_2";


    public void Initialize()
    {
        time = 0.0f;
        tx = 0.0f;
		hand_count=0;
		 startY	= (int)Defines.AngelStartY;
		distance   = (int)Defines.AngelDistance;
		normaltime	= Defines.AngelSpeedStart;

		// The target height sits AngelHeight above the start y. The transform is snapped straight
		// to it, so ChangeStair starts with no gap to ease.
		nowY		= startY+(int)Defines.AngelHeight;
        VectorUtil.x(this.transform, 0.0f);
        VectorUtil.y(this.transform, nowY);
        SetBoxVisible(true);
        StopMove();
        animBody.Stop();
        // Callbacks are reattached on every Initialize and replace any earlier ones on animBody.
        animBody.OnUpdate = UpdateFrame;
        animBody.OnComplete = CompleteFrame;
        BodyAnimation(AnimationType.IDLE);
		HandUp(false);
		SetHandSize();
    }

    string GetMotionName(AnimationType type)
    {
        switch (type)
        {
            case AnimationType.IDLE:
                return characterName + motion_idle;
            case AnimationType.HAPPY:
                return characterName + motion_happy;
		    case AnimationType.END:
                return characterName + motion_end;
			case AnimationType.SAD:
                return characterName + motion_sad;
			case AnimationType.SUPRISE:
				return characterName + motion_suprise;
            default:
                return characterName + motion_idle;
        }
    }

    void UpdateFrame()
    {
        // Idle pacing: frame 1 plays at 10 fps and every other idle frame at 1 fps. Each time this
        // callback sees frame 1 there is a 1-in-10 chance to rewind, so the idle loop sometimes
        // restarts early.
        if (animBody.namePrefix == GetMotionName(AnimationType.IDLE))
        {
            if (animBody.currentFrame == 1)
            {
                animBody.framesPerSecond = 10;
                if (Random.Range(0, 10) == 0)
                {
                    animBody.Rewind();
                }
            }
            else
            {
                animBody.framesPerSecond = 1;
            }
        }
    }

    void CompleteFrame()
    {
        // SUPRISE is the only motion that hands back to IDLE when it finishes. END also does not
        // loop, but nothing follows it here.
        if (animBody.namePrefix == GetMotionName(AnimationType.SUPRISE)) 
        {
            BodyAnimation(AnimationType.IDLE);
        }
    }

    public void BodyAnimation(AnimationType type)
    {
        // The body is stopped before its prefix, loop flag and fps are replaced. Status is read
        // later by HandDrop and OnHandMotion.
        animBody.Stop();
        status = type;

        switch (type)
        {
            case AnimationType.IDLE:
                animBody.loop = true;
                animBody.framesPerSecond = 1;
                animBody.namePrefix = GetMotionName(AnimationType.IDLE);
                animBody.Play();
                break;
            case AnimationType.HAPPY:
                animBody.loop = true;
                animBody.framesPerSecond = 5;
                animBody.namePrefix = GetMotionName(AnimationType.HAPPY);
                animBody.Play();
                break;
            case AnimationType.SAD:
                animBody.loop = true;
                animBody.framesPerSecond = 5;
                animBody.namePrefix = GetMotionName(AnimationType.SAD);
                animBody.Play();
                break;
            case AnimationType.SUPRISE:
                animBody.loop = false;
                animBody.framesPerSecond = 5;
                animBody.namePrefix = GetMotionName(AnimationType.SUPRISE);
                animBody.Play();
                break;
            case AnimationType.END:
                animBody.loop = false;
                animBody.framesPerSecond = 5;
                animBody.namePrefix = GetMotionName(AnimationType.END);
                animBody.Play();
                break;
        }
    }

    public void SpeedUp()
    {
        normaltime = normaltime + Defines.AngelSpeedAdd;
    }

    public void RefreshY()
    {
        // Snaps the transform to the target y at once and skips the easing done by ChangeStair.
        VectorUtil.y(this.transform, this.GetY());
    }

    public void UpStair()
    {
        // Raises the target by one floor height. The visible climb then happens gradually in
        // ChangeStair.
        nowY += (int)Defines.floorHeight;
    }

    public void UpBalance()
    {
        nowY += 1;
    }

    public int GetY()
    {
        return this.nowY;
    }

    void ChangeStair()
    {
        // Eases y toward GetY by 7% of the remaining gap per 1/40 second. At 40 fps deltaTime*40
        // is 1, so a 100-unit gap closes by 7 this frame and by smaller steps after.
        float value = (this.GetY() - this.transform.position.y) *
						0.07f * (Time.deltaTime * 40f);
        VectorUtil.y(this.transform, this.transform.position.y + value);
    }
    public void StartMove()
    {
        isMove = true;

    }
    
    public void StopMove()
    {
        isMove = false;
    }

    void Update()
    {
        if (GameManager.Instance.isPause)
            return;
        
        ChangeStair();

        if (isMove)
        {
            // Time grows by normaltime per 1/40 second, and a full swing cycle needs a growth of
            // 1. With normaltime 0.01 at 40 fps, a cycle lasts 100 frames, or 2.5 seconds.
            time = time + normaltime * (Time.deltaTime*40f);
            Move(time);
        }
        OnHandMotion();
    }

    void Move(float speed)
    {
        // The amplitude is distance, and 2π/distance is a constant phase offset. With distance 140
        // and time 0.25, x is 140·sin(π/2 + 0.045), about 139.9.
        tx = distance * Mathf.Sin(2 * Mathf.PI * speed + 2 * Mathf.PI / this.distance);
        VectorUtil.x(this.transform, tx);
    }

    public void SetBoxType(Box.Type type)
    {
        if (type == Box.Type.DOUBLE)
        {
            // A DOUBLE box is lowered by one floor height relative to its parent. Every other type
            // sits at local y 0.
            VectorUtil.localy(this.box.transform, -(int)Defines.floorHeight);
        }
        else
        {
            VectorUtil.localy(this.box.transform,0f);
        }
        this.box.GetComponent<Box>().SetType(type);
    }

    public Box.Type GetBoxType()
    {
        return this.box.GetComponent<Box>().GetTypeBox();
    }
    
    public string GetBoxImage()
    {
        return this.box.GetComponent<Box>().image.spriteName;
    }
    
    public void SetBoxColor(Color c)
    {
        this.box.GetComponent<Box>().SetColor(c);
    }
	
	public void SetBoxVisible(bool b)
	{
		// Showing the box levels the hands, and hiding it drops them.
		box.SetActiveRecursively(b);
		
		if(b)
		{
		   HandDrop(false);
		}
		else
		{
		   HandDrop(true);
		}
	}

    public void HandDrop(bool b)
    {
		if(b)
		{
			// Dropped hands tilt -20 and 20 degrees about z. In IDLE they also get a fixed scale,
			// with x negated on the right hand.
			handLeft.transform.eulerAngles = new Vector3(0,0,-20);
			handRight.transform.eulerAngles = new Vector3(0,0,20);
			
			if(status ==AnimationType.IDLE)
			{
				handLeft.transform.localScale = new Vector3(30,40,1);
				handRight.transform.localScale = new Vector3(-30,40,1);
			}
		}
		else
		{
			handLeft.transform.eulerAngles =Vector3.zero;
			handRight.transform.eulerAngles =Vector3.zero;
			SetHandSize();
		}
    }
	
	
	public void HandUp(bool b)
	{
	    if(b)
		{
		   handLeft.spriteName=characterName+hand_up;
		   handRight.spriteName=characterName+hand_up;
		}
		else
		{
		   handLeft.spriteName=characterName+hand_down;
		   handRight.spriteName=characterName+hand_down;
		}
	}
	
	bool GetHand()
	{
		// True while the left hand has no rotation, meaning it is not dropped, so
		// HandDrop(GetHand()) flips between dropped and level.
		return (handLeft.transform.eulerAngles==Vector3.zero);
	}
	
	private void OnHandMotion()
	{   
		if(status == AnimationType.SAD)
		{
		    // SetHandSize runs every frame and resets the scale to pixel size, so only the
		    // rotation from HandDrop persists between toggles.
		    SetHandSize();
	        // The post-increment makes the test pass on the twelfth call, when the counter reads
	        // 11. In SAD and END the hands therefore toggle every 12 frames.
	        if(hand_count++ > 10)
			{
				hand_count = 0;
				HandUp(false);
				HandDrop(GetHand());
			}
		}
		else if(status == AnimationType.END)
		{
			SetHandSize();
			if(hand_count++ > 10)
			{
				hand_count = 0;
				// END shows the raised-hand sprite while toggling, and SAD uses the lowered one.
				HandUp(true);
				HandDrop(GetHand());
			}
		}
	}
	
	private void SetHandSize()
	{
		handLeft.MakePixelPerfect();
		handRight.MakePixelPerfect();
		
		// The right hand takes the left hand's pixel-perfect scale with x negated, so it is drawn
		// as its mirror image.
		Vector3 getscale = handLeft.transform.localScale;
		handLeft.transform.localScale = new Vector3(getscale.x,getscale.y,getscale.z);
		handRight.transform.localScale = new Vector3(-getscale.x,getscale.y,getscale.z);
	}
}
