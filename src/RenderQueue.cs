/*
 * Sets the render queue of this renderer's material instance in Start, and applies it again on any
 * frame where the field differs from its Start value.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour
{
    public int renderQueue;
    int rendQ;
    Material mMat;

    void Start()
    {
        mMat = GetComponent<Renderer>().material;
        mMat.renderQueue = renderQueue;
        rendQ = renderQueue;
    }
    void Update()
    {
        if (rendQ != renderQueue)
        {
            mMat.renderQueue = renderQueue;
        }
    }
}
