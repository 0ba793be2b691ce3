/*
 * Rotates this object to follow the device gyroscope. On enable it turns the gyro on, takes a
 * horizontal calibration from the current attitude and a horizontal camera base from the current
 * facing, and combines them into referanceRotation. Each frame the attitude is corrected by that
 * reference, converted to Unity's handedness, placed under cameraBase, and slerped 35 percent of
 * the way toward the result, which smooths jitter.
 */
using UnityEngine;
using System.Collections;

public class GyroController : MonoBehaviour {
	
	public GameObject CameraPivot;
    readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
    Quaternion cameraBase = Quaternion.identity;
    Quaternion calibration = Quaternion.identity;
    Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    Quaternion baseOrientationRotationFix = Quaternion.identity;
    Quaternion referanceRotation = Quaternion.identity;
 
    protected void OnEnable() {
        Input.gyro.enabled = true;
        AttachGyro();
    }
 
    protected void Update() {
        transform.localRotation = Quaternion.Slerp(transform.localRotation, cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * Quaternion.identity), 0.35f );
    }

    void AttachGyro() {
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }
 
    void UpdateCalibration(bool onlyHorizontal) {
        if (onlyHorizontal) {
            // The device's backward direction with z dropped gives its heading; if that is zero,
            // the device points straight along z and calibration falls back to identity.
            var fw = (Input.gyro.attitude) * (-Vector3.forward);
            fw.z = 0;
            if (fw == Vector3.zero) {
                calibration = Quaternion.identity;
            } else {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
            }
        } else {
            calibration = Input.gyro.attitude;
        }
    }
 
    void UpdateCameraBaseRotation(bool onlyHorizontal) {
        if (onlyHorizontal) {
            // Only the horizontal part of the current facing is kept, so the camera base holds
            // heading but not tilt.
            var fw = transform.forward;
            fw.y = 0;
            if (fw == Vector3.zero) {
                cameraBase = Quaternion.identity;
            } else {
                cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
            }
        } else {
            cameraBase = transform.localRotation;
        }
    }
 
    /// <summary>
    /// Negating z and w converts the gyro's right-handed quaternion into Unity's left-handed frame.
    /// </summary>
    static Quaternion ConvertRotation(Quaternion q) {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
 
    void ResetBaseOrientation() {
        baseOrientationRotationFix = Quaternion.identity;
        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }
 
    /// <summary>
    /// Waits until the gyro reports enabled, plus one more frame, then turns the pivot by the
    /// inverse of the corrected attitude and levels it by looking at a point at its own height.
    /// </summary>
    IEnumerator ResetOr() {
		while( !Input.gyro.enabled ) {
			yield return null;
		}
		yield return null;
        CameraPivot.transform.localRotation = Quaternion.Inverse(ConvertRotation(referanceRotation * Input.gyro.attitude));
        Vector3 lookPoint = CameraPivot.transform.position + CameraPivot.transform.forward;
            lookPoint.y = CameraPivot.transform.position.y;
        CameraPivot.transform.LookAt(lookPoint);
    }
 
    // Call this is it looks wrong
    void ResetOrientation() {
        StartCoroutine( ResetOr() );
    }

    void RecalculateReferenceRotation() {
        // Multiplying the attitude by this removes both the base orientation and the calibration
        // taken on enable.
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
