/*
 * On click, opens the device's mail client with a fixed subject and a body of SystemInfo device
 * and graphics details, placed after five blank lines for the user's own message.
 */
using UnityEngine;

public class EmailOnClick : MonoBehaviour {

	void OnClick() {
		string body = string.Empty;
		body += "\n\n\n\n\n"
			+ SystemInfo.deviceName + "\n"
				+ "Type: " + SystemInfo.deviceType + "\n"
				+ "Model: " + SystemInfo.deviceModel + "\n"
				+ "UDID: " + SystemInfo.deviceUniqueIdentifier + "\n"
				+ "gName: " + SystemInfo.graphicsDeviceName + "\n"
				+ "gVendor: " + SystemInfo.graphicsDeviceVendor + "\n"
				+ "gVID: " + SystemInfo.graphicsDeviceVendorID + "\n"
				+ "Graphics Memory: " + SystemInfo.graphicsMemorySize + "\n"
				+ "System Memory: " + SystemInfo.systemMemorySize + "\n"
				+ "Maximum Texture: " + SystemInfo.maxTextureSize + "\n"
				+ "Supports Gyroscope: " + SystemInfo.supportsGyroscope;
	
        // EscapeURL writes spaces as '+', which a mailto body shows literally, so each '+' becomes
        // %20; a real '+' in the text was already escaped and is left alone.
        Application.OpenURL("mailto:support@toyshop.example" +
		                    "?subject=" + WWW.EscapeURL("Contact from PlanetsBook").Replace("+","%20") +
		                    "&body=" + WWW.EscapeURL(body).Replace("+","%20"));
	}
}
