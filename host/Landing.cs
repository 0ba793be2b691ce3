// The Landing scene: the main menu with its intro and mode-selection panels, and Options.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		static void Landing()
		{
			GameObject ui = UIRoot();
			LandingScreen landing = Add<LandingScreen>(Node("Landing", ui));
			landing.introPanel = Node("Intro", landing.gameObject);
			landing.selectionPanel = Node("Selection", landing.gameObject);
			Button("BookButton", landing.selectionPanel, new Vector3(-300, 0, 0), landing, "BookMode");
			Button("CardButton", landing.selectionPanel, Vector3.zero, landing, "CardMode");
			Button("VRButton", landing.selectionPanel, new Vector3(300, 0, 0), landing, "VRMode");
		}
	}
}
