using UnityEngine;

namespace Vuforia
{   /// <summary>
    /// This class is derived from TextRecoAbstractBehaviour. It is implemented for
    /// Legacy reasons. Using TextRecoAbstractBehaviour would be the suggested usage.
    /// </summary>
    
    public class TextRecoBehaviour : TextRecoAbstractBehaviour
    {

    }
}
