using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A SurfaceBehaviour instantiates a Surface instance 
    /// and forwards Unity callbacks to the created surface.
    /// </summary>
    public class SurfaceBehaviour : SurfaceAbstractBehaviour
    {

    }
}
