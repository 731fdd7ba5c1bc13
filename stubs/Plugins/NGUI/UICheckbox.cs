// Stand-in for NGUI: UICheckbox, a toggle that a click flips; its tick sprite shows while checked.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set { mChecked = value; if (checkSprite != null) checkSprite.alpha = value ? 1f : 0f; }
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}
