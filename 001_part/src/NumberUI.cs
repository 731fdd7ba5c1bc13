/*
 * Shows a number on its UILabel, formatted and aligned by the format and align fields. Setting
 * value either writes the label at once or, when animate.isChange is set, starts a tween from the
 * number currently shown, which Update advances over animate.time seconds. testNumber is kept
 * equal to value.
 */
using UnityEngine;

[System.Serializable]
public class NumberChange
{
	public bool isChange = false;
	public float time = 0;
}
[RequireComponent(typeof(UILabel))]
public class NumberUI : MonoBehaviour 
{
	public enum Align
	{
		LEFT, CENTER, RIGHT,
	}
	
	public enum Format
	{
		None, Comma, Fixed, Pecentage
	}
	
	private UILabel label;
	private float startnum = 0;
	
	private float time;
	private float step;
	private float curnum = 0;
	private float _value = 0;//target value
	
	private Align curAlign;	
	private Format curFormat;
	
	public float testNumber = 0;
	public Align align;
	public Format format;
	public NumberChange animate;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
	}
	
	public void Initialize()
	{
		value = testNumber = startnum = curnum = 0;
	}
	
	public float value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
			testNumber = value;
			
			ChangeView();
		}
	}
	
	void ChangeView()
	{
		CheckOption();

		if(animate.isChange)
		{
			if(animate.time == 0)
			{
				// A zero duration becomes one second, which also keeps the division in Update from
				// dividing by zero.
				animate.time = 1;
			}
			SetTween();
		}
		else
		{
			curnum = value;
			UpdateView();
		}
	}
	
	void SetTween()
	{
		time = 0;
		step = 0;
		// The tween starts from curnum, so a new target set mid-tween continues from the number
		// shown rather than jumping.
		startnum = curnum;
	}
	
	void Update()
	{
		if(animate.isChange && step < 1)
		{
			time += Time.deltaTime;
			step = time / animate.time;
			if(step >= 1)
			{
				step = 1;
			}
			ChangeNumber( Mathf.Lerp(startnum, value, step));
		}
	}
	
	void ChangeNumber(float num)
	{ 
		curnum = num;
		UpdateView();
	}
	
	void UpdateView()
	{
		switch(curFormat)
		{ 
		case Format.None:
			label.text = ((int)curnum).ToString();
			break;
		case Format.Comma:
			// This pattern prints nothing for zero, so zero is written explicitly; for example,
			// 1234567 shows as 1,234,567.
			label.text = string.Format("{0:#,###,###,###}", curnum);
			if(curnum == 0)
			{
				label.text = "0";
			}
			break;
		case Format.Fixed:
			label.text = string.Format("{0:F2}", curnum);
			break;
		case Format.Pecentage:
			// The value is a fraction: 0.25 shows as 25%.
			label.text = string.Format("{0:0%}", curnum);
			break;
		}
		
		switch(curAlign)
		{
		case Align.LEFT:
			label.pivot = UIWidget.Pivot.Left;
			break;
		case Align.CENTER:
			label.pivot = UIWidget.Pivot.Center;
			break;
		case Align.RIGHT:
			label.pivot = UIWidget.Pivot.Right;
			break;
		}
	}
	
	/// <summary>
	/// CheckOption runs only from ChangeView, so changes to align or format take effect the next
	/// time value is set.
	/// </summary>
	void CheckOption()
	{
		if(curAlign != align)
		{
			curAlign = align;
			UpdateView();
		}
		
		if(curFormat != format)
		{
			curFormat = format;
			UpdateView();
		}

		if(testNumber != value)
		{
			value = testNumber;
		}
	}
}
