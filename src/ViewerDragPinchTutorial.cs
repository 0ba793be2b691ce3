/*
 * Plays a gesture tutorial by driving the Viewer itself each frame. SetStage picks a move, and
 * Update sends a steady drag, pinch or position match until the stage changes or the object is
 * disabled.
 */
using UnityEngine;

public class ViewerDragPinchTutorial : MonoBehaviour 
{
    public enum MovementType
    {
        None,
        DragLeft,
        DragRight,
        ZoomIn,
        ZoomOut,
        MatchPosition
    }
    
	public Viewer		viewer;
    /// <summary>
    /// Starts as None, so nothing moves until SetStage is called.
    /// </summary>
    private MovementType currentMoveType;
    public GameObject   positionMatchTarget;
    public float speed = 5.0f;

	/// <summary>
	/// Each frame sends one fixed step of size speed in the chosen direction.
	/// </summary>
	void Update ()
    {
        if(currentMoveType == MovementType.DragLeft)
        {
            viewer.DragMove(Vector3.zero, new Vector2(-speed, 0), false);
        }
        else if(currentMoveType == MovementType.DragRight)
        {
            viewer.DragMove(Vector3.zero, new Vector2(speed, 0), false);
        }
        else if(currentMoveType == MovementType.ZoomIn)
        {
            // Zooming in sends a negative pinch value and zooming out sends a positive one.
            viewer.PinchMove(-speed);
        }
        else if(currentMoveType == MovementType.ZoomOut)
        {
            viewer.PinchMove(speed);
        }
        else if(currentMoveType == MovementType.MatchPosition)
        {
            // Converts the target's world position to a screen point and passes it with a zero
            // delta and the flag set to true.
            viewer.DragMove(UICamera.mainCamera.WorldToScreenPoint(positionMatchTarget.transform.position), Vector2.zero, true);
        }
	}

    /// <summary>
    /// Stages 0 to 4 map to DragLeft, DragRight, ZoomIn, ZoomOut and MatchPosition in that order;
    /// any other value, such as -1 or 5, stops the motion.
    /// </summary>
    public void SetStage(int _stage)
    {
        if(_stage == 0)
        {
            currentMoveType = MovementType.DragLeft;
            return;
        }
        else if(_stage == 1)
        {
            currentMoveType = MovementType.DragRight;
            return;
        }
        else if(_stage == 2)
        {
            currentMoveType = MovementType.ZoomIn;
            return;
        }
        else if(_stage == 3)
        {
            currentMoveType = MovementType.ZoomOut;
            return;
        }
        else if(_stage == 4)
        {
            currentMoveType = MovementType.MatchPosition;
            return;
        }
        currentMoveType = MovementType.None;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
