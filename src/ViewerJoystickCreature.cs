using UnityEngine;

public class ViewerJoystickCreature : MonoBehaviour 
{
    private Animation creatureAnim;
    public bool enableAnimations = false;
    public string moveAnim = "Move_01";
    public string idleAnim = "Idle";
    public float idleSpeed = 1;
    
    public float minScale = 0.25f;
    public float maxScale = 1f;
    public float minSpeed = 1;
    public float maxSpeed = 5;
    

    private Quaternion dir_right = Quaternion.Euler(0, 75f, 0);
    private Quaternion dir_left = Quaternion.Euler(0,-75,0);

    private Quaternion dir_down = Quaternion.Euler(45, 180, 0);

    private Quaternion dir_up = Quaternion.Euler(-30, 0, 0);

    private Viewer viewer;

    void Awake() 
    {
        //get the animation
        creatureAnim = transform.GetChild(0).animation;
        //set the idle speed
        creatureAnim[idleAnim].speed = idleSpeed;
    }

    public void ActivateJoystickCreature(Viewer _viewer)
    {
        viewer = _viewer;
    }

    void Update() 
    {
        //get the bottom/top in local space
        float topY = viewer.joystickCreatureTopRight.localPosition.y;

        //get the creature local position on the Y axis
        float creatureY = transform.parent.localPosition.y;

        //create an interpolation value to lerp the scale and move speed with
        float positiveY = creatureY > 0 ? (topY + creatureY) : (topY - Mathf.Abs(creatureY));
        float lerper = positiveY / (topY * 2);

        //set the scale
        transform.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, 1 - lerper);

        //get the local position of the parent
        Vector3 pos = transform.parent.localPosition;
        //get the move speed to add based on the Y
        float moveSpeed = Mathf.Lerp(minSpeed, maxSpeed, Mathf.Pow(1-lerper, 2f));

        //add the speed to the local pos
        pos.y += (Joystick.dPadDirection.y * moveSpeed);
        pos.x += (Joystick.dPadDirection.x * moveSpeed);

        //clamp it within the bounds
        pos.x = Mathf.Clamp(pos.x, viewer.joystickCreatureBottomLeft.localPosition.x, viewer.joystickCreatureTopRight.localPosition.x);
        pos.y = Mathf.Clamp(pos.y, viewer.joystickCreatureBottomLeft.localPosition.y, viewer.joystickCreatureTopRight.localPosition.y);

        //set the new position
        transform.parent.localPosition = pos;

        //if we are using the joystick change direction
        if (Joystick.inUse) { UpdateRotation(); }

        //do we want to do something if the creature is moving etc
        if (enableAnimations)
        {
            //if we are using the joystick then move, else idle
            string aName = Joystick.inUse ? moveAnim : idleAnim;
            //if the animation is not already playing then crossfade to it
            if (!creatureAnim.IsPlaying(aName)) { creatureAnim.CrossFade(aName); }
        }
    }

    void UpdateRotation()
    {
        Quaternion q = dir_right;

        //get the angle to the up
        float angleUp = Vector2.Angle(Vector2.up, Joystick.dPadDirection);
        //get the angle to the right
        float angleRight = Vector2.Angle(Vector2.right, Joystick.dPadDirection);

        if (angleUp < 90)
        {
            //rotate either right or left
            if (angleRight < 90)
            {
                q = Quaternion.Slerp(
                    dir_up,
                    dir_right,
                    angleUp / 90);
            }
            else
            {
                q = Quaternion.Slerp(
                    dir_up,
                    dir_left,
                    angleUp / 90);
            }
        }
        else
        {
            //rotate either right or left
            if (angleRight < 90)
            {
                q = Quaternion.Slerp(
                    dir_down,
                    dir_right,
                    (180f - angleUp) / 90);
            }
            else
            {
                q = Quaternion.Slerp(
                    dir_down,
                    dir_left,
                    (180f - angleUp) / 90);
            }
        }

        //set the rotation slowly
        transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, q, 0.2f);
    }
}
