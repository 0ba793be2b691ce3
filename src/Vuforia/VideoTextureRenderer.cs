using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// VideoTextureRenderer Component renders a video to a texture.
    /// </summary>
    public class VideoTextureRenderer : VideoTextureRendererAbstractBehaviour
    {

    }
}
