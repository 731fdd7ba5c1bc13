/*
 * Shows a magnet icon above a given local position and spins its second sprite while the game is
 * not paused. Play and Stop check isPlay first, so a repeated call does nothing.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {
	public UISprite image1;
	public UISprite image2;

	private bool _isPlay = false;
	public bool isPlay {
		get {
			return _isPlay;
		}
	}
	
	public void Initialize() {
		Stop();
		SetVisible(false);
		VectorUtil.localx(transform, 2000);
	}
	
	public void SetVisible(bool b) {
		gameObject.SetActiveRecursively(b);
	}
	
	public void Play(Vector3 pos) {
		if (!_isPlay) {
			// For example, a position of (10, 40) places the magnet at (10, 190, -150).
			pos.y = pos.y + 150;
			pos.z = -150;
			gameObject.transform.localPosition = pos;
			SetVisible(true);
			_isPlay = true;
		}
	}
	
	public void Stop() {
		if (_isPlay) {
			_isPlay = false;
			SetVisible(false);
		}
	}
	
	private void Update () {
		if (_isPlay && !GameManager.Instance.isPause) {
			image2.gameObject.transform.Rotate(0, 0, -10);
		}
	}
}
