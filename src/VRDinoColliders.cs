/*
 * Sets an outline strength on a group of renderers and keeps a tap prompt shown.
 */
using UnityEngine;

public class VRDinoColliders : MonoBehaviour {

    public Renderer[] affectedRenderers;
    
    public GameObject myTapMe;
    public bool overrideOutline;

    public float outlineStrengthModifier = 1f;
    
    void Update()
    {
        // Turns the prompt back on in the next frame if anything hides it.
        if(!myTapMe.activeSelf)
        {
            myTapMe.SetActive(true);
        } 
    }

    public void SetOutline(float _outlineStrength)
    {
        // Override forces the outline to 0, and the value is scaled by outlineStrengthModifier
        // before use.
        if(overrideOutline) { _outlineStrength = 0f; }

        foreach(Renderer r in affectedRenderers)
        {
            r.material.SetFloat("_Outline", _outlineStrength * outlineStrengthModifier);
        }
    }

    void OnEnable()
    {
    }
}
