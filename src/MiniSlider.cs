/*
 * Slides a strip sideways with finger drags near the bottom of the screen, then snaps it to the
 * nearest step when the drag ends. The strip's local x is kept between maxX and 0, both while
 * dragging and after snapping.
 */
using UnityEngine;

public class MiniSlider : MonoBehaviour
{
    public float minX, maxX = -875f;
    public float slideIncrements = 125f;
    public GameObject slideObject;

    Vector3 newPos = Vector3.zero;

    void OnEnable()
    {
        FingerGestures.OnDragMove += OnFingerDrag;
        FingerGestures.OnDragEnd += OnDragEnd;        
    }

    void OnDisable()
    {
        FingerGestures.OnDragMove -= OnFingerDrag;
        FingerGestures.OnDragEnd -= OnDragEnd;        
    }

    void OnFingerDrag(Vector2 _fingerPos, Vector2 _delta)
    {
        // Only drags whose finger position has y below 80 move the strip.
        if (_fingerPos.y < 80)
        {
            slideObject.transform.localPosition += new Vector3(_delta.x, 0, 0);
            if (slideObject.transform.localPosition.x > 0)
            {
                slideObject.transform.localPosition = Vector3.zero;
            }
            else if (slideObject.transform.localPosition.x < maxX)
            {
                slideObject.transform.localPosition = Vector3.zero.WithX(maxX);
            }
        }
    }    

    void OnDragEnd (Vector2 _fingerPos)
    {
        // Snapping example: x of -300 divided by 125 gives -2.4, which rounds to -2, giving -250.
        // Results are clamped to the range from maxX to 0, so -875 is the leftmost of seven steps
        // of 125.
        float i = slideObject.transform.localPosition.x / slideIncrements;
        i = Mathf.RoundToInt(i);
        i *= slideIncrements;
        newPos.x = i;
        if(newPos.x >= 0)
        {
            newPos.x = 0;
        }
        else if(newPos.x <= maxX)
        {
            newPos.x = maxX;
        }

        // Stopping any running tween first keeps an earlier snap from fighting the new one.
        iTween.Stop (slideObject);
        iTween.MoveTo (slideObject, iTween.Hash("position", newPos, "time", 0.25f, "isLocal", true));
    }
}
