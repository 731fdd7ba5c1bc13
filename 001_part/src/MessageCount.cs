/*
 * A badge that shows a count above zero; zero or a negative number deactivates its whole
 * GameObject, children included.
 */
using UnityEngine;

public class MessageCount : MonoBehaviour
{
	public UILabel label_count;

	public void SetCount( int num ){
		if( num > 0 ){
			SetVisible(true);
			label_count.text = num.ToString();
		}else{
			SetVisible(false);
		}
	}

	void SetVisible( bool b ){
		if( b ) {
			gameObject.SetActiveRecursively(true);
		} else {
			gameObject.SetActiveRecursively(false);
		}
	}
}
