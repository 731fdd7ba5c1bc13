// Stand-in for NGUI: UICheckbox, a toggle that a click flips.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;

	void OnClick() { if (enabled) isChecked = !isChecked; }
}
