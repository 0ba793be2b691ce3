// Stand-in for the FingerGestures library: the static gesture events the scripts subscribe to,
// raised once a frame from the touches in Input. Own code, only the events the scripts use.
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void TapEventHandler(Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerTapEventHandler OnFingerTap;
	public static event TapEventHandler OnTap;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;

	const float TapTolerance = 10f;
	static Vector2[] last = new Vector2[0];
	static Vector2 downPos;
	static float downTime;
	static bool dragging, pinching, movedFar;

	internal static void ProcessFrame()
	{
		Vector2[] now = Input.touches;
		if (now.Length >= 1 && last.Length == 0)
		{
			downPos = now[0];
			downTime = Time.time;
			movedFar = false;
			// In this stub only the first touch is followed, and it is always reported as finger
			// 0, with a second touch used only for pinches. The FingerGestures library reports
			// each finger under its own index.
			if (OnFingerDown != null) OnFingerDown(0, now[0]);
		}
		if (now.Length >= 1 && last.Length >= 1 && now[0] != last[0])
		{
			if (OnFingerMove != null) OnFingerMove(0, now[0]);
			if (Vector2.Distance(now[0], downPos) > TapTolerance) movedFar = true;
			if (now.Length == 1 && !pinching)
			{
				if (!dragging && movedFar)
				{
					dragging = true;
					if (OnDragBegin != null) OnDragBegin(now[0], downPos);
				}
				if (dragging && OnDragMove != null) OnDragMove(now[0], now[0] - last[0]);
			}
		}
		if (now.Length == 2 && last.Length < 2)
		{
			pinching = true;
			movedFar = true;
			if (OnPinchBegin != null) OnPinchBegin(now[0], now[1]);
		}
		else if (now.Length == 2 && pinching)
		{
			float delta = Vector2.Distance(now[0], now[1]) - Vector2.Distance(last[0], last[1]);
			if (delta != 0 && OnPinchMove != null) OnPinchMove(now[0], now[1], delta);
		}
		if (now.Length < 2 && pinching)
		{
			pinching = false;
			if (OnPinchEnd != null) OnPinchEnd(last[0], last[1]);
		}
		if (now.Length == 0 && last.Length >= 1)
		{
			if (dragging)
			{
				dragging = false;
				if (OnDragEnd != null) OnDragEnd(last[0]);
			}
			if (OnFingerUp != null) OnFingerUp(0, last[0], Time.time - downTime);
			if (!movedFar)
			{
				if (OnFingerTap != null) OnFingerTap(0, last[0]);
				if (OnTap != null) OnTap(last[0]);
			}
		}
		last = now;
	}
}
