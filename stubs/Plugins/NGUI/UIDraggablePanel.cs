// Stand-in for NGUI: UIDraggablePanel, a scrolling list panel.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStart;

	void Awake() { mStart = transform.localPosition; }

	/// <summary>Scrolls back to where the panel started (its top).</summary>
	public void ResetPosition() { transform.localPosition = mStart; }
}
