using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A VideoBackgroundBehaviour instantiates the video background and
    /// forwards Unity callbacks to it.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {

    }
}
