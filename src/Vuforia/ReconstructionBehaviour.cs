using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A ReconstructionBehaviour instantiates a Reconstruction instance 
    /// and forwards Unity callbacks to the created Reconstruction.
    /// </summary>
    public class ReconstructionBehaviour : ReconstructionAbstractBehaviour
    {

    }
}
