/*
 * On Awake, and only when Vuforia is enabled, destroys this object's MeshRenderer and also a
 * direct child named Text if one exists.
 */
using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements Word
    /// The original word gameObject is turned off inside this component
    /// The text mesh child is destroyed to avoid z-issue
    /// </summary>
    public class TurnOffWordBehaviour : MonoBehaviour
    {
        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                Destroy(GetComponent<MeshRenderer>());

                // FindChild searches only direct children by name. When no such child exists it
                // returns null, and nothing more is destroyed.
                Transform child_transf = transform.FindChild("Text");

                if (child_transf != null)
                {
                    // Destroy the text child to avoid z-index fighting
                    Destroy(child_transf.gameObject);
                }
            }
        }
    }
}
