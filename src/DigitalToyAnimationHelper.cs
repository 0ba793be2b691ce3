/*
 * Receives animation messages sent to a toy model. It plays each clip either on this object's
 * Animation or on a separate animationObject, and it handles the firefly light and the grasshopper
 * spit effects. Speed adjustments are applied once in Start.
 */
using UnityEngine;

public class DigitalToyAnimationHelper : MonoBehaviour
{
    public GameObject animationObject;
    public string[] objectAnimationNames;
    public float[] objectAnimationSpeedAdjustments;

    public GameObject fireFlyLight;
    public GameObject grasshopperSpitBubble;
    public GameObject grasshopperSplashParticle;

    void Start()
    {
        // Both arrays share the index i, so objectAnimationNames needs at least as many entries as
        // objectAnimationSpeedAdjustments.
        for (int i = 0; i < objectAnimationSpeedAdjustments.Length; i++)
        {
            animationObject.animation[objectAnimationNames[i]].speed = objectAnimationSpeedAdjustments[i];
        }
    }

    void OnEnable()
    {
        ToggleFireflyLight(false);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void PlayAnimation(string _animationName)
    {
        Debug.Log(_animationName);

        // When a light is assigned, "Light Abdomen" toggles the light instead of playing a clip.
        if (_animationName == "Light Abdomen" && fireFlyLight)
        {
            fireFlyLight.SetActive(!fireFlyLight.activeSelf);
        }
        else
        {
            // Clips missing from this object's own Animation are cross-faded on animationObject;
            // clips present here are played directly.
            if(animation[_animationName] == null)
            {
                animationObject.animation.CrossFade(_animationName);
            }
            else
                animation.Play(_animationName);
        }
    }

    public void ChildAnimation(string _animationName)
    {
        animationObject.animation.CrossFade(_animationName);
    }

    public void RevertAnimation()
    {
        // Depends on DigitalToyUI.FocusedToy being set when the call arrives.
        animationObject.animation.CrossFade(DigitalToyUI.FocusedToy.isMoving ? "Walk" : "Idle");
    }

    public void ToggleFireflyLight(bool _lightActive)
    {
        if (fireFlyLight)
        {
            fireFlyLight.SetActive(_lightActive);
        }
    }

    public void GrasshopperSpitStart()
    {
        // Restarts the bubble and the Spit clip from the beginning, and hides the splash until
        // GrasshopperSpitDrop turns it on.
        grasshopperSpitBubble.animation.Stop();
        grasshopperSpitBubble.animation.Play();
        animationObject.animation.Stop();
        animationObject.animation.Play("Spit");
        grasshopperSplashParticle.SetActive(false);
    }

    public void GrasshopperSpitDrop()
    {
        grasshopperSplashParticle.SetActive(true);
    }

}
