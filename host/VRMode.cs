// The VRMode scene: the VR unlock (scan or purchase), the look-around camera with gyro and d-pad,
// and creatures that open the viewer.
using UnityEngine;
using Vuforia;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		static void VRMode()
		{
			// The creature loop below refers to prefabs by page name. A page P gives modelPrefab P
			// and scenePrefab "PScene", and those names are the ones passed to PagePrefabs here.
			foreach (string page in Pages) PagePrefabs(page);
			GameObject ui = UIRoot();
			Camera uiCam = ui.transform.Find("Camera").GetComponent<Camera>();
			// The viewer's root object is kept so that its Viewer component can be given the VR
			// tracking hint at the end.
			GameObject viewer = Viewer(ui, uiCam);
			PicturePrompt(ui);

			// the VR world: the look-around rig and the creatures
			GameObject cInner = Node("CameraPivot", null, new Vector3(0, 1000, 0));
			GameObject gyroCam = Node("GyroCamera", cInner, typeof(Camera), typeof(GyroController));
			// GyroController is told which node it turns: the pivot that the camera hangs from.
			gyroCam.GetComponent<GyroController>().CameraPivot = cInner;
			Camera vrCam = gyroCam.GetComponent<Camera>();
			Node("TextureBufferCamera", null, typeof(Camera));
			var tapMes = new System.Collections.Generic.List<GameObject>();
			var anims = new System.Collections.Generic.List<GameObject>();
			for (int n = 0; n < Pages.Length; n++)
			{
				// Creatures are spaced 8 apart starting at -4. The first three pages go to x = -4,
				// 4 and 12.
				GameObject creature = Node("Creature_" + Pages[n], null, new Vector3(n * 8 - 4, 1000, 20), typeof(BoxCollider));
				creature.GetComponent<BoxCollider>().size = new Vector3(6, 6, 6);
				DataNode node = Add<DataNode>(creature);
				node.modelPrefab = Pages[n];
				node.scenePrefab = Pages[n] + "Scene";
				node.title = Pages[n];
				node.nameAudio = Clip(Pages[n] + "_Name", 1f);
				node.audioFunFact = Clip(Pages[n] + "_FunFact", 3f);
				node.nodeInfo = new NodeInfo();
				GameObject body = Quad("Body", creature, Vector3.zero, Texture(Pages[n]));
				Animated(body, "Idle");
				// anims and tapMes are filled in the same loop, so index n of each belongs to
				// Pages[n]. VRModeInput receives them as arrays in that order.
				anims.Add(body);
				GameObject tapMe = Node("TapMe", creature, Vector3.up * 4, typeof(UISprite));
				tapMes.Add(tapMe);
				VRDinoColliders dino = Add<VRDinoColliders>(creature);
				dino.affectedRenderers = new[] { body.GetComponent<Renderer>() };
				// myTapMe is a separate Marker node, not the TapMe sprite that goes into tapMes.
				dino.myTapMe = Node("Marker", creature);
			}

			// explore UI: d-pad, gyro button, zoom, look-around prompt, tap-me toggle, tutorial
			GameObject explore = Node("ExploreUI", ui);
			GameObject inputGo = Node("VRModeInput", null);
			// The look-around controller sits on its own root node. It is linked to the pivot, the
			// GyroController and the VR camera made above.
			GyroCameraController look = Add<GyroCameraController>(Node("LookAround", null));
			look.cInner = cInner;
			look.controller = gyroCam.GetComponent<GyroController>();
			look.vrCam = vrCam;
			GameObject pad = Widget<UISprite>("DPad", explore, new Vector3(-350, -250, 0), 200, 200);
			look.dPadBackground = pad.GetComponent<UISprite>();
			look.dPadDongle = Node("Dongle", pad, typeof(UISprite)).GetComponent<UISprite>();
			look.GyroButton = SendButton("GyroButton", explore, new Vector3(-350, -80, 0), look.gameObject, "EnableGyro");
			look.zoomSlider = Widget<UISprite>("ZoomSlider", explore, new Vector3(400, 0, 0), 40, 300).AddComponent<UISlider>();
			// Moving the zoom slider calls ZoomCamera on the look-around controller.
			look.zoomSlider.onChange.Add(new EventDelegate(look, "ZoomCamera"));
			look.lookAroundPrompt = Off(Node("LookAroundPrompt", explore));
			look.lookAroundPromptDeleteChild = Node("Arrows", look.lookAroundPrompt);
			Button("GotIt", look.lookAroundPrompt, new Vector3(0, -100, 0), look, "DeleteLookAroundPrompt");
			GameObject settings = Off(Node("Settings", ui, new Vector3(0, 0, -10)));
			look.overrideVRObjects = new[] { settings };
			// The settings button and the Close switch pass the settings panel in opposite array
			// positions. The Continue switch further down uses the same order, with the acquired
			// menu first and the tutorial second.
			Switch("SettingsButton", explore, new Vector3(400, 200, 0), new GameObject[0], new[] { settings });
			Switch("Close", settings, new Vector3(400, 300, 0), new[] { settings }, new GameObject[0]);

			VRModeInput input = Add<VRModeInput>(inputGo);
			input.ExploreUI = explore;
			input.vrCam = vrCam;
			input.tapMeObjects = tapMes.ToArray();
			input.dinosaurAnimations = anims.ToArray();
			input.backgroundSound = Add<AudioSource>(inputGo);
			input.backgroundSound.clip = Clip("Jungle", 30f);
			input.backgroundSound.loop = true;
			// The starting value is set before the onChange delegate is added, so setting it up
			// does not reach ToggleTapMe through this delegate.
			UIToggle tapMeToggle = Toggle("TapMeToggle", explore, new Vector3(400, 300, 0), null, null).GetComponent<UIToggle>();
			tapMeToggle.value = true;
			tapMeToggle.onChange.Add(new EventDelegate(input, "ToggleTapMe"));
			Button("BackButton", explore, new Vector3(-400, 300, 0), input, "BackToMainMenu");
			// The look-around controller and the input refer to each other. This back link is set
			// only here, once the input exists.
			look.vrInput = input;

			// the unlock: scanning the VR target or buying
			GameObject unlock = Node("VRUnlock", ui);
			VRTrackingAndUnlock vr = Add<VRTrackingAndUnlock>(unlock);
			vr.promptUnlockMenus = Node("Prompt", unlock);
			Button("Buy", vr.promptUnlockMenus, new Vector3(-100, -200, 0), vr, "BuyVRMode");
			Button("Restore", vr.promptUnlockMenus, new Vector3(100, -200, 0), vr, "RestorePurchases");
			// The same VRTutorial node serves as the unlock flow's tutorial menu and as the
			// input's tutorialObject.
			vr.tutorialMenu = input.tutorialObject = Off(Node("VRTutorial", unlock));
			// the unlock flow ends at Continue and Dismiss, which take the purchase screens away once unlocked
			Button("Dismiss", vr.tutorialMenu, new Vector3(0, -200, 0), input, "DestroyTutorial").GetComponent<UIButton>().onClick.Add(new EventDelegate(vr, "DestroyPurchaseScreens"));
			vr.unlockAcquiredMenu = Off(Node("UnlockAcquired", unlock));
			// Continue hides the acquired-unlock menu, shows the tutorial, and also calls
			// PromptDestoryIfUnlocked on vr.
			Add<UIButton>(Switch("Continue", vr.unlockAcquiredMenu, new Vector3(0, -200, 0), new[] { vr.unlockAcquiredMenu }, new[] { vr.tutorialMenu })).onClick.Add(new EventDelegate(vr, "PromptDestoryIfUnlocked"));
			vr.destroyIfUnlocked = new[] { Node("LockedBanner", unlock) };
			Node("VRTarget", null, typeof(TrackableBehaviour), typeof(VRTracking));
			// Viewer returns the root object, so the component has to be fetched before its
			// VRTrackingObject can be set.
			viewer.GetComponent<Viewer>().VRTrackingObject = Off(Node("VRTrackingHint", ui));
		}
	}
}
