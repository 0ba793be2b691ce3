/*
 * Drives a toy character through a small state machine. WalkToPoint, Roar and Attack set the state
 * and start an animation, and Update leaves those states when the agent arrives or the animation
 * ends. Joystick input overrides everything by moving the agent directly, and Idle replays the
 * idle animation whenever it is not already playing.
 */
using UnityEngine;

public class ToyModeActions : MonoBehaviour {

    public AudioClip roarSound, attackSound;
    public string idleAnimation, walkAnimation, attackAnimation, roarAnimation;
    private Animation animationObject;
    private GameObject spinnerObject;
    private NavMeshAgent myAgent;

    public ToyModeController toyController;

    public ToyState currentState;
    public float moveSpeed = 1.0f, turnSpeed = 4.0f;


    public enum ToyState
    {
        Idle,
        Walking,
        Roaring,
        Attacking,
        JoystickWalking,
    }

    // Use this for initialization
    void OnEnable()
    {
        if (myAgent == null)
        {
            myAgent = GetComponent<NavMeshAgent>();
        }
        // Each enable puts the agent back at the parent's position and turns it 180 degrees about
        // y. It also takes the Animation from the first child, which must exist.
        myAgent.Warp(transform.parent.position);
        transform.localRotation = Quaternion.Euler(0, 180, 0);
        animationObject = transform.GetChild(0).animation;
    }

    public void StopWalking(ToyState _newState = ToyState.Idle)
    {
        currentState = _newState;
        myAgent.Stop();
    }

    public void WalkToPoint(Vector3 _point)
    {
        currentState = ToyState.Walking;
        transform.LookAt(_point, Vector3.up);
        myAgent.SetDestination(_point);
        animationObject.CrossFade(walkAnimation);
    }

    public void Roar()
    {
        currentState = ToyState.Roaring;
        myAgent.Stop();
        animationObject.CrossFade(roarAnimation);
        NGUITools.PlaySound(roarSound);
    }

    public void Attack()
    {
        currentState = ToyState.Attacking;
        myAgent.Stop();
        animationObject.CrossFade(attackAnimation);
        NGUITools.PlaySound(attackSound,0.6f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Joystick.inUse)
        {
            Vector3 direction = Camera.main.transform.TransformDirection(Vector3.forward);
            direction.y = 0;
            direction = direction.normalized;

            // Rotating the flattened camera forward 90 degrees about y gives the right vector:
            // forward (0,0,1) yields (1,0,0). So stick x strafes and stick y advances relative to
            // the camera.
            Vector3 sideDirection = new Vector3(direction.z, 0, -direction.x);

            Vector3 playerDirection = Joystick.dPadDirection.x * sideDirection + Joystick.dPadDirection.y * direction;
            
            // turnSpeed is the maximum radians per call, and the default 4 exceeds pi, so the toy
            // faces the stick direction at once.
            this.transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(this.transform.forward, playerDirection, turnSpeed, turnSpeed));

            myAgent.Stop();
            // The agent's own path is stopped and it is moved by hand, which keeps it on the nav
            // mesh.
            myAgent.Move(playerDirection * moveSpeed * Time.deltaTime);
            currentState = ToyState.JoystickWalking;
        }
        else
        {
            if (currentState == ToyState.JoystickWalking) currentState = ToyState.Idle;
        }


        if (currentState == ToyState.JoystickWalking)
        {
            if (!animationObject.IsPlaying(walkAnimation))
            {
                animationObject.CrossFade(walkAnimation);
            }
        }
        else if (currentState == ToyState.Walking)
        {
            // The agent counts as arrived within 0.25 units of its destination.
            if (Vector3.Distance(this.transform.position, myAgent.destination) < 0.25f)
            {
                currentState = ToyState.Idle;
            }
        }
        else if (currentState == ToyState.Roaring)
        {
            if (!animationObject.IsPlaying(roarAnimation))
            {
                currentState = ToyState.Idle;
            }
        }
        else if (currentState == ToyState.Attacking)
        {
            if (!animationObject.IsPlaying(attackAnimation))
            {
                currentState = ToyState.Idle;
            }
        }
        // This check runs after the other states, so a state that just ended starts the idle
        // animation in the same frame.
        if (currentState == ToyState.Idle)
        {
            if (!animationObject.IsPlaying(idleAnimation))
            {
                animationObject.CrossFade(idleAnimation);
            }
        }
    }
}
