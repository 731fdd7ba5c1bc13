/*
 * Counts combos. AddCombo extends the count when called within keeptime seconds of unpaused
 * in-game time since the previous call, and otherwise restarts it at 1. From a count of 2 it moves
 * the display to viewPos, shows the count and bonus text, and replays the animation. AnimationEnd
 * hides it again.
 */
using UnityEngine;

public class Combo : MonoBehaviour
{
    public Sint score = 50;
    public NumberUI number;
    public UILabel bonus;
    public Vector3 viewPos;

    public Animation movoanimation;
    private float time;
    private Sint Value = 0;
    private string valstr;

    private float keeptime = 2f; // 보너스 점수 주는 간격

    public void Initialize()
    {
        time = 0f;
        Value = 0;
        VectorUtil.localx(this.transform, 1000f);
        movoanimation.gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        if (!GameManager.Instance.isPause && GameManager.Instance.isGame)
        {
            time = time + Time.deltaTime;
        }
    }

    public void AddCombo()
    {
        if (Value == 0)
        {
            Value = 1;
            time = 0f;
        }
        else if (time <= keeptime)
        {
            Value = Value + 1;
            time = 0f;
        }
        else
        {
            Value = 1;
            time = 0f;
        }

        if (Value >= 2)
        {
            VectorUtil.localx(this.transform, viewPos.x);
            VectorUtil.localy(this.transform, viewPos.y);
            movoanimation.gameObject.SetActiveRecursively(true);
            number.value = Value;

            // Bonus text is count × 50, capped at 2,500 for counts above 50, so 3 shows +150 and
            // 60 shows +2,500. When score is 100, an x2 marker is appended.
            if(Value > 50)
            {
                bonus.text = "+"+string.Format("{0:###,###}", 2500);
            }
            else
            {
                bonus.text = "+"+ string.Format("{0:###,###}", Value * 50);
            }
            if (score == 100)
            {
                bonus.text += "[FFFF00]x2[-]";
            }

            movoanimation.Rewind();
            movoanimation.Play();          
        }
    }

    public int GetCombo()
    {
        return Value;
    }
    
    public void AnimationEnd()
    {
        movoanimation.gameObject.SetActiveRecursively(false);
    }
}
