using UnityEngine;

namespace Vuforia
{

    /// <summary>
    /// ReconstructionFromTargetBehaviour allows users to place a reconstructed 
    /// surface at runtime in an AR scene based on an image target.
    /// </summary>
    public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
    {
    }
} // namespace Vuforia
