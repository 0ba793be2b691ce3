/*
 * Swings one leg back and forth around its local Y axis while the parent Animation plays "Walk",
 * and returns it to its resting rotation otherwise. Each leg group is offset in time, so the legs
 * move as a ripple along the body.
 */
using UnityEngine;

public class Centileg : MonoBehaviour
{
    public Animation parentAnim;
    public int legGroup;
    float initialWaitTime;

    Quaternion[] extensionRots = new Quaternion[2];
    Quaternion currentRot;
    float xMoveDirection = 30f;
    public float swapTotalTime = 0.4f;
    void Awake()
    {
        currentRot = transform.localRotation;
        extensionRots[0] = extensionRots[1] = currentRot;
        // The two extremes are the rest rotation turned 30 degrees either way around Y.
        extensionRots[0].eulerAngles += Vector3.zero.WithY (-xMoveDirection);
        extensionRots[1].eulerAngles += Vector3.zero.WithY (xMoveDirection);

    }

    void OnEnable()
    {
        // For example, legGroup 3 starts 0.165 seconds ahead in the swing cycle.
        initialWaitTime = legGroup * 0.055f;
    }

    void LateUpdate()
    {
        if (!parentAnim.IsPlaying("Walk"))
        {
            transform.localRotation = currentRot;
            return;
        }
        // PingPong over swapTotalTime, divided by swapTotalTime, gives a factor that runs 0 to 1
        // and back to 0. With 0.4 seconds, one swing out and back takes 0.8 seconds. Setting the
        // rotation in LateUpdate overrides whatever the Animation wrote this frame.
        transform.localRotation = Quaternion.Lerp( extensionRots[0], extensionRots[1],
            Mathf.PingPong(Time.time + initialWaitTime, swapTotalTime)/swapTotalTime);
    }
}
