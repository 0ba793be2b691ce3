/*
 * On Start, and only when Vuforia is enabled, replaces every material slot on this object's
 * renderer with maskMaterial.
 */
using UnityEngine;

namespace Vuforia
{
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        void Start()
        {
            // Only render the mask when Vuforia is started
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                Renderer rendererComponent = GetComponent<Renderer>();

                // The count is read so the new array has the same number of slots. For example, a
                // renderer with 3 slots gets 3 references to maskMaterial, while a single slot is
                // set directly.
                int numMaterials = rendererComponent.materials.Length;

                if (numMaterials == 1)
                {
                    rendererComponent.sharedMaterial = maskMaterial;
                }
                else
                {
                    Material[] materials = new Material[numMaterials];

                    for (int i = 0; i < numMaterials; ++i)
                    {
                        materials[i] = maskMaterial;
                    }

                    rendererComponent.sharedMaterials = materials;
                }
            }
        }
    }
}
