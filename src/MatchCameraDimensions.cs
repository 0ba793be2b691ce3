using UnityEngine;


//simple script to make a camera match another camera's clipping panel
[RequireComponent(typeof(Camera))]
public class MatchCameraDimensions : MonoBehaviour
{

    public Camera cameraToMatch;

    // Update is called once per frame
    void Update()
    {
        camera.fieldOfView = cameraToMatch.fieldOfView;
        camera.projectionMatrix = cameraToMatch.projectionMatrix;

    }
}
