using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class dragClickFix : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	private float startTime; 
	private Vector2 startPosition;

	public void OnBeginDrag(PointerEventData data){
		startTime = Time.time;
		startPosition = data.position;
	}
		
	public void OnEndDrag(PointerEventData data){
		Vector2 endPosition = data.position;
		float distance = Vector2.Distance (startPosition, endPosition);
		// A drag shorter than 0.2 s and under 50 px counts as a click, because the drag consumed
		// the button's own click. Nothing happens when no object is under the pointer at release.
		if (Time.time-startTime<0.2f && distance<50 && data.pointerCurrentRaycast.gameObject) {
			Button button = data.pointerCurrentRaycast.gameObject.GetComponent<Button> (); 
			if (button) {
				button.onClick.Invoke ();
			}
		}
	}
}
