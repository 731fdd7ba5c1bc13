/*
 * Simulates a falling box. Play or PlayMagnet sets a target local y and starts the per-frame drop.
 * DropBox adds gravity to speed and moves the box down until its local y passes targetY, then
 * snaps it there, and Stop calls LandingBox or DiveBox depending on isFail. A target equal to
 * Defines.failHeight marks a failed box, which slides sideways by its tilt and deactivates below
 * world y -550. SetType picks a sprite name per type, with FEVER depending on the gauge's
 * remaining count, and GetImageToType maps names back to types.
 */
using UnityEngine;
using System.Collections.Generic;

public class Box : MonoBehaviour
{
    public delegate void LandDelegate(GameObject go);
    public LandDelegate LandingBox;
    public delegate void DiveDelegate(GameObject go);
    public DiveDelegate DiveBox;
    public enum Type
    {
        NORMAL,
        COMBO,
        FEVER,
        SPACE,
        MAGNET,
        TIME,
        DOUBLE,
        STAR,
        SUPERSTAR,
    }
    public UISprite image;
    private bool isPlay;
    private Sfloat _targetY = Defines.boxTargetY;
    public float targetY
    {
        get { return _targetY; }
        set { _targetY = value; }
    }
    private bool _isFail = false;
    public bool isFail
    {
        get { return _isFail; }
        set { _isFail = value; }
    }
    private Sint _floor = 0;
    public int floor
    {
        get { return _floor; }
        set { _floor = value; }
    }

    private Sfloat targetX = 0.0f;
    private Sfloat gravity = 0.0f;
    private Sfloat speed = 0.0f;
    
    private Box.Type typebox;
    /// <summary>
    /// Set to NORMAL by Play and to MAGNET by PlayMagnet. DropBox reads it to decide whether x also
    /// eases toward targetX.
    /// </summary>
    private Box.Type typeeffect;

    static Dictionary<string, int> au;
    public static int depth = 10;

    public void SetDepth(int depth)
    {
        this.image.depth = depth;
    }

    public void Initialize()
    {
        isPlay = false;
        isFail = false;

        targetX = 1000.0f;
        targetY = Defines.boxTargetY;
        this.transform.eulerAngles = Vector3.zero;
        InitSpeed();
    }

    public void InitSpeed()
    {
        speed = 0;
        // Speed grows by gravity per 1/40 second. At 40 fps with gravity 3, speed is 30 after 10
        // frames, and the box has fallen 3+6+...+30 = 165 units.
        gravity = 3.0f;
    }

    public void SetType(Box.Type t)
    {
        this.typebox = t;

        switch (typebox)
        {
            case Box.Type.NORMAL:
                this.image.spriteName = GetTypeToImage(Type.NORMAL);
                break;
            case Box.Type.SPACE:
                this.image.spriteName = GetTypeToImage(Type.SPACE);
                break;
            case Box.Type.COMBO:
                this.image.spriteName = GetTypeToImage(Type.COMBO);
                break;
            case Box.Type.FEVER:
                // With more than 5 remaining, a coin flip picks the SUPERSTAR image or a FEVER
                // image numbered 1 to 5. Otherwise the suffix is the remaining count, so 3 gives
                // the FEVER name plus 3. Typebox stays FEVER either way.
                if (GameManager.Instance.gaugebar.RemainCount > 5)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        this.image.spriteName = GetTypeToImage(Type.SUPERSTAR);
                    }
                    else
                    {
                        this.image.spriteName = GetTypeToImage(Type.FEVER) + Random.Range(1, 6);
                    }                  
                }
                else
                {
                    this.image.spriteName = GetTypeToImage(Type.FEVER) + GameManager.Instance.gaugebar.RemainCount;
                }
                break;
            case Box.Type.MAGNET:
                this.image.spriteName = GetTypeToImage(Type.MAGNET);
                break;
            case Box.Type.TIME:
                this.image.spriteName = GetTypeToImage(Type.TIME);
                break;
            case Box.Type.STAR:
                this.image.spriteName = GetTypeToImage(Type.STAR);
                break;
            case Box.Type.SUPERSTAR:
                this.image.spriteName = GetTypeToImage(Type.SUPERSTAR);
                break;
            case Box.Type.DOUBLE:
                this.image.spriteName = GetTypeToImage(Type.DOUBLE);
                break;
        }

        // Sprite size is reset to match the newly chosen image.
        this.image.MakePixelPerfect();
    }

    public void SetType(Box.Type t, string img)
    {
        this.typebox = t;
        this.image.spriteName = img;
        this.image.MakePixelPerfect();
    }

    public Box.Type GetTypeBox()
    {
        return this.typebox;
    }

    //오브젝트가 멈췄을 경우 안전적으로 이펙트들의 타입이 유지되도록
    public Box.Type GetTypeEffect()
    {
        return this.typeeffect;
    }

    public void SetColor(Color c)
    { 
        this.image.color = c;
    }

    public void Play(float ty)
    {
        targetY = ty;
        typeeffect = Box.Type.NORMAL;
        isPlay = true;

        // Reaching Defines.failHeight as the target marks the box as failed.
        if (targetY == Defines.failHeight)
        {
            isFail = true;

            // A tilted failed box starts with speed -15, so it first rises. With gravity 3 at 40
            // fps it moves up 12, 9, 6 and 3, then falls.
            if (this.transform.rotation.z != 0)
            {
                speed = -15f;
            }
        }
    }

    public void SetGravity(float f)
    {
        gravity = f;
    }

    public void PlayMagnet(float ty, float tx)
    {
        typeeffect = Box.Type.MAGNET;
        targetY = ty;
        targetX = tx;
        isPlay = true;
    }

    public void Stop()
    {
        isPlay = false;
        // Stop reports through exactly one callback: LandingBox for a normal landing, DiveBox for
        // a failed box. A null delegate is skipped.
        if (!isFail)
        {
            if (LandingBox != null)
            {
                LandingBox(this.gameObject);
            }
        }
        else
        {
            if (DiveBox != null)
            {
                DiveBox(this.gameObject);
            }
        }
    }

    void DropBox() 
    {
        speed = speed + gravity * (Time.deltaTime * 40f);

        if (typeeffect == Type.MAGNET)
        {
            VectorUtil.localy(this.transform, this.transform.localPosition.y - speed);

            // Magnet boxes drift sideways only once speed exceeds 10, which is the fourth frame at
            // 40 fps with gravity 3. From then on they close 40% of the x gap per 1/40 second, so
            // a gap of 100 shrinks to 60.
            if (speed > 10f)
            {
                float value = (targetX - this.transform.localPosition.x) *
							0.4f * (Time.deltaTime * 40f);
                VectorUtil.localx(this.transform, this.transform.localPosition.x + value);
            }
        }
        else
        {
            VectorUtil.localy(this.transform, this.transform.localPosition.y - speed);
        }

        if (isFail)
        {
            // The sign of the quaternion's z component follows the tilt direction. Positive z
            // moves the box left and negative z moves it right, 10 units per 1/40 second.
            if (this.transform.rotation.z > 0)
            {
                VectorUtil.x(this.transform, this.transform.position.x - 10f * (Time.deltaTime * 40f));
            }

            if (this.transform.rotation.z < 0)
            {
                VectorUtil.x(this.transform, this.transform.position.x + 10f * (Time.deltaTime * 40f));
            }

            if (this.transform.position.y < -550)
            {
                this.gameObject.SetActiveRecursively(false);
            }
        }

        // Overshooting the target snaps the box onto targetY and stops it, which fires the landing
        // or dive callback.
        if (this.transform.localPosition.y < targetY)
        {
            VectorUtil.localy(this.transform, targetY);
            Stop();
        }
    }

    void Update()
    {
        if (!GameManager.Instance.isPause && isPlay)
        {
            DropBox();
        }
    }

    /// <summary>
    /// Maps a sprite name back to its type. Any name not listed falls back to NORMAL.
    /// </summary>
    public Box.Type GetImageToType(string sprname)
    {
        switch (sprname)
        {
            case "box_00":
            case "box_01":
            case "box_02":
                return Box.Type.NORMAL;
            case "box_10":
            case "box_11":
                return Box.Type.COMBO;
            case "box_20":
            case "box_21":
            case "box_22":
                return Box.Type.SPACE;
            case "box_fever":
                return Box.Type.FEVER;
            case "box_magnet":
                return Box.Type.MAGNET;
            case "box_double":
                return Box.Type.DOUBLE;
            case "box_super":
                return Box.Type.STAR;
            case "box_gold":
                return Box.Type.SUPERSTAR;
        }
        return Type.NORMAL;
    }
    public string GetTypeToImage(Box.Type type)
    {
        switch (type)
        {
            case Box.Type.NORMAL:
                // Integer Random.Range excludes its maximum, so NORMAL and SPACE pick one of three
                // numbered images and COMBO one of two.
                return "box_0" + Random.Range(0, 3);
            case Box.Type.SPACE:
                return "box_2" + Random.Range(0, 3);
            case Box.Type.COMBO:
                return "box_1" + Random.Range(0, 2);
            case Box.Type.FEVER:
                return "box_sugar";
            case Box.Type.MAGNET:
                return "box_magnet";
            case Box.Type.TIME:
                return "box_time";
            case Box.Type.DOUBLE:
                return "box_double";
            case Box.Type.STAR:
                return "box_super";
            case Box.Type.SUPERSTAR:
                return "box_gold";
        }

        return "box_01";
    }
}
