// Stand-in for the FingerGestures input plug-in: reads touch 0 each frame and raises the finger
// events that FingerEvent subscribes to (down, drag begin, drag move, drag end, up).
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public static event Action<int, Vector2> OnFingerDown;
	public static event Action<int, Vector2, float> OnFingerUp;
	public static event Action<int, Vector2, Vector2> OnFingerDragBegin;
	public static event Action<int, Vector2, Vector2> OnFingerDragMove;
	public static event Action<int, Vector2> OnFingerDragEnd;

	// A finger must move this far from where it went down before a drag begins.
	private const float DRAG_THRESHOLD = 5f;

	private Vector2 _startPos;
	private Vector2 _lastPos;
	private float _downTime;
	private bool _dragging;

	void Update ()
	{
		if (Input.touchCount == 0)
			return;
		Touch touch = Input.GetTouch (0);
		Vector2 pos = touch.position;
		if (touch.phase == TouchPhase.Began) {
			_startPos = _lastPos = pos;
			_downTime = Time.time;
			_dragging = false;
			if (OnFingerDown != null)
				OnFingerDown (0, pos);
		} else if (touch.phase == TouchPhase.Moved) {
			if (_dragging) {
				if (OnFingerDragMove != null)
					OnFingerDragMove (0, pos, pos - _lastPos);
			} else if ((pos - _startPos).magnitude > DRAG_THRESHOLD) {
				_dragging = true;
				if (OnFingerDragBegin != null)
					OnFingerDragBegin (0, pos, _startPos);
			}
			_lastPos = pos;
		} else if (touch.phase == TouchPhase.Ended) {
			if (_dragging && OnFingerDragEnd != null)
				OnFingerDragEnd (0, pos);
			_dragging = false;
			if (OnFingerUp != null)
				OnFingerUp (0, pos, Time.time - _downTime);
		}
	}
}
