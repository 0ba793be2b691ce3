// The 3D viewer panel of BookMode (and VRMode), the toy-mode controls and the picture prompt.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the viewer under ui and returns its root object, which carries the Viewer
		/// component and an AudioSource. Every SendButton here names a method for that root object,
		/// go, while the Button, Toggle and GroupToggle calls name the component v.
		/// </summary>
		static GameObject Viewer(GameObject ui, Camera uiCam)
		{
			GameObject go = Off(Node("Viewer", ui, typeof(AudioSource)));
			go.GetComponent<AudioSource>().playOnAwake = false;
			Viewer v = Add<Viewer>(go);
			v.uiCam = uiCam;
			v.uir = ui.GetComponent<UIRoot>();
			// Skeletons start shown. arrows is an empty array.
			v.showSkeletons = true;
			v.arrows = new GameObject[0];
			v.nameAudioSource = Add<AudioSource>(Node("NameAudio", go));
			v.nameAudioSource.playOnAwake = false;

			// The object pivot sits 730 units deep. Its 300 by 300 collider starts disabled, and
			// PositionByScreen is told to set both X and Y.
			GameObject pivot = Node("ObjectPivot", go, new Vector3(0, 0, 730), typeof(PositionByScreen), typeof(BoxCollider), typeof(LabelsDepthSorting));
			pivot.GetComponent<BoxCollider>().size = new Vector3(300, 300, 10);
			pivot.GetComponent<BoxCollider>().enabled = false;
			pivot.GetComponent<LabelsDepthSorting>().startDepth = 10;
			PositionByScreen pos = pivot.GetComponent<PositionByScreen>();
			pos.setX = pos.setY = true;
			Node("Placeholder", pivot);
			v.objectPivot = pivot.transform;
			// The two corners lie at (-300,-200) and (300,200), bounding a 600 by 400 rectangle
			// centred on the viewer.
			v.joystickCreatureBottomLeft = Node("BottomLeft", go, new Vector3(-300, -200, 0)).transform;
			v.joystickCreatureTopRight = Node("TopRight", go, new Vector3(300, 200, 0)).transform;

			GameObject info = v.infoPanels = Node("InfoPanels", go);
			v.bgPanel = Node("Background", go, typeof(UISprite));
			v.camPanel = Off(Node("CameraPanel", go));
			v.nameLabel = Label("Name", info, new Vector3(300, 300, 0), string.Empty);
			SendButton("Title", info, new Vector3(300, 250, 0), go, "OnSelectTitle");
			v.descriptionHeaderLabel = Label("Header", info, new Vector3(300, 200, 0), string.Empty);
			GameObject scroll = Node("Description", info, typeof(UIPanel), typeof(UIScrollView));
			v.descriptionLabel = Label("Text", scroll, Vector3.zero, string.Empty);
			Add<BoxCollider>(v.descriptionLabel.gameObject);
			v.modelBtnSprite = SendButton("Model", info, new Vector3(200, -250, 0), go, "OnSelectModel").GetComponent<UISprite>();
			Label("Text", v.modelBtnSprite.gameObject, Vector3.zero, "Model");
			v.sceneBtnSprite = SendButton("Scene", info, new Vector3(400, -250, 0), go, "OnSelectScene").GetComponent<UISprite>();
			Label("Text", v.sceneBtnSprite.gameObject, Vector3.zero, "Scene");
			v.modelBtnSprite_Vert = Node("ModelVertical", info);
			v.sceneBtnSprite_Vert = Node("SceneVertical", info);
			v.videoBtnSprite = new[] { SendButton("Video", info, new Vector3(300, -320, 0), go, "OnSelectVideo") };
			GameObject voice = SendButton("Voiceover", info, new Vector3(450, 200, 0), go, "OnPlayVoiceover");
			v.audioPlaybackButton = new[] { voice };
			// The path is relative to the viewer's own transform. It finds the Title button made
			// under InfoPanels above, so renaming either one breaks this lookup.
			v.audioButtons = new[] { v.transform.Find("InfoPanels/Title").gameObject };
			GameObject labelsButton = Toggle("LabelsToggle", info, new Vector3(-450, -300, 0), null, null);
			// The labels toggle gets no target or method of its own; LabelToggleButton is added to
			// the same object.
			Add<LabelToggleButton>(labelsButton);
			v.labelToggleButtons = new[] { labelsButton };
			// The Zoom button is put on the root rather than under InfoPanels, and it calls
			// EnlargeZoom. BeItFrame is its "on" object.
			v.zoomToggleObjects = new[] { SendButton("Zoom", go, new Vector3(-450, 300, 0), go, "EnlargeZoom") };
			v.zoomToggleOnObjects = new[] { Node("BeItFrame", go) };
			SendButton("Close", go, new Vector3(450, 300, 0), go, "OnCloseViewer");
			SendButton("TakePicture", go, new Vector3(450, 0, 0), go, "OnTakePicture");

			// camera (zoom) view
			GameObject cam = v.camPanel;
			SendButton("Back", cam, new Vector3(-450, 300, 0), go, "ResetZoom");
			// Toggle_BeIt and Toggle_Model share group 2 and the same ToggleBeIt method. Only
			// toggle_Model has startsActive, so it is the one checked at start.
			v.toggle_BeIt = GroupToggle("Toggle_BeIt", cam, new Vector3(-100, -300, 0), 2, v, "ToggleBeIt");
			v.toggle_Model = GroupToggle("Toggle_Model", cam, new Vector3(100, -300, 0), 2, v, "ToggleBeIt");
			v.toggle_Model.startsActive = true;
			v.toggle_Skeleton = Toggle("Toggle_Skeleton", cam, new Vector3(300, -300, 0), v, "ToggleSkeleton").GetComponent<UIToggle>();
			// Three toggles call ToggleSkeleton on v: one in the camera panel and two in the info
			// panels, for the horizontal and vertical layouts.
			v.toggle_Skeleton_ModelMode = Toggle("Skeleton", info, new Vector3(-300, -300, 0), v, "ToggleSkeleton").GetComponent<UIToggle>();
			v.toggle_Skeleton_ModelModeVertical = Toggle("SkeletonVertical", info, new Vector3(-300, -200, 0), v, "ToggleSkeleton").GetComponent<UIToggle>();
			v.frontCamToggle = Toggle("FrontCamera", cam, new Vector3(450, 300, 0), v, "FrontCamera").GetComponent<UIToggle>();
			v.recordButton = Button("Record", cam, new Vector3(450, -300, 0), v, "RecordGameplay");
			v.recordButtonEye = Off(Node("RecordingEye", v.recordButton));
			v.recordFX = Node("RecordFX", cam);
			// The zoom joystick gets the Joystick helper's fixed position of (-350,-250) inside
			// the camera panel.
			v.zoomJoystick = Off(Joystick(cam, "ZoomJoystick"));

			ViewerDragPinchTutorial drag = Add<ViewerDragPinchTutorial>(Node("DragPinchTutorial", go));
			drag.viewer = v;
			drag.positionMatchTarget = pivot;
			v.dragPinchTutorial = drag;
			// The camera-panel copy is made under the camera panel through Off. Like the first
			// copy, it matches its position to the object pivot.
			ViewerDragPinchTutorial camDrag = Add<ViewerDragPinchTutorial>(Off(Node("CameraDragPinchTutorial", cam)));
			camDrag.viewer = v;
			camDrag.positionMatchTarget = pivot;
			v.cameraDragPinchTutorial = camDrag;
			foreach (ViewerDragPinchTutorial demo in new[] { drag, camDrag })
			{
				// the demo drags left and right, zooms in and out, matches the pivot, then hides
				AnimationState clip = Add<Animation>(demo.gameObject).AddClip("Demo", 6f, WrapMode.Once);
				// The five stages, 0 to 4, fire at 0.5, 1.5, 2.5, 3.5 and 4.5 s, and Disable fires
				// at 5.5 s. All of these fall inside the 6 s clip, which plays once.
				for (int stage = 0; stage <= 4; stage++) Event(clip, 0.5f + stage, "SetStage", stage);
				Event(clip, 5.5f, "Disable");
			}

			// The vertical panel repeats the name, header and description labels. Its Model and
			// Scene entries are plain sprite nodes with no SendButton wired to them.
			ViewerVerticalInfoPanel vertical = Add<ViewerVerticalInfoPanel>(Node("VerticalInfo", go));
			vertical.viewer = v;
			vertical.nameLabel = Label("Name", vertical.gameObject, Vector3.zero, string.Empty);
			vertical.descriptionHeaderLabel = Label("Header", vertical.gameObject, Vector3.zero, string.Empty);
			GameObject vscroll = Node("Description", vertical.gameObject, typeof(UIPanel), typeof(UIScrollView));
			vertical.descriptionLabel = Label("Text", vscroll, Vector3.zero, string.Empty);
			Add<BoxCollider>(vertical.descriptionLabel.gameObject);
			vertical.modelBtnSprite = Node("Model", vertical.gameObject, typeof(UISprite)).GetComponent<UISprite>();
			Label("Text", vertical.modelBtnSprite.gameObject, Vector3.zero, "Model");
			vertical.sceneBtnSprite = Node("Scene", vertical.gameObject, typeof(UISprite)).GetComponent<UISprite>();
			Label("Text", vertical.sceneBtnSprite.gameObject, Vector3.zero, "Scene");
			return go;
		}

		/// <summary>A toggle in a group whose UIButton calls target's method, which tells the toggles apart by UIButton.current.</summary>
		static UIToggle GroupToggle(string name, GameObject parent, Vector3 pos, int group, MonoBehaviour target, string method)
		{
			// Toggle is given no target or method, so the method is wired only through the
			// UIButton added below.
			GameObject go = Toggle(name, parent, pos, null, null);
			// NGUI keeps toggles of the same group mutually exclusive. Here that means group 2 for
			// BeIt/Model and group 3 for ToyModeOn/Off.
			go.GetComponent<UIToggle>().group = group;
			Add<UIButton>(go).onClick.Add(new EventDelegate(target, method));
			return go.GetComponent<UIToggle>();
		}

		/// <summary>
		/// The position is fixed at (-350,-250), 200 by 200, inside whatever parent is given, so
		/// every joystick made here sits in the same local spot. The pad's own sprite serves as its
		/// background.
		/// </summary>
		static GameObject Joystick(GameObject parent, string name)
		{
			GameObject pad = Widget<UISprite>(name, parent, new Vector3(-350, -250, 0), 200, 200);
			Joystick stick = pad.AddComponent<Joystick>();
			stick.dPadBackground = pad.GetComponent<UISprite>();
			stick.dPadCenter = Node("Center", pad, typeof(UISprite)).GetComponent<UISprite>();
			stick.fingerAnimation = Node("Finger", pad);
			return pad;
		}

		/// <summary>
		/// The controller sits on its own root node, while its toggles and action buttons are put
		/// under the tracking menu passed in. Each page gets one toy with a NavMeshAgent and a Body
		/// quad holding Idle, Walk, Attack and Roar. Its clips are named after the page, so a page
		/// P gives P_Roar and P_Attack. toys.toys keeps the order of Pages.
		/// </summary>
		static ToyModeController ToyMode(GameObject ui, GameObject tracking, MainController mc, Camera uiCam)
		{
			ToyModeController toys = Add<ToyModeController>(Node("ToyModeController", null));
			toys.mainController = mc;
			toys.uiCam = uiCam;
			toys.toyModeToggleParent = Node("ToyModeToggles", tracking);
			// ToyModeOn and ToyModeOff share group 3 and both call ToggleToyMode.
			toys.toyModeOn = GroupToggle("ToyModeOn", toys.toyModeToggleParent, new Vector3(-100, -300, 0), 3, toys, "ToggleToyMode");
			toys.toyModeOff = GroupToggle("ToyModeOff", toys.toyModeToggleParent, new Vector3(100, -300, 0), 3, toys, "ToggleToyMode");
			toys.roarAttackButtons = Node("RoarAttack", tracking);
			Button("Roar", toys.roarAttackButtons, new Vector3(300, -200, 0), toys, "RoarButton");
			Button("Attack", toys.roarAttackButtons, new Vector3(450, -200, 0), toys, "AttackButton");
			// The returned joystick is not stored anywhere. Its Joystick component carries its own
			// links to the sprites made by the helper.
			Joystick(toys.roarAttackButtons, "Joystick");
			toys.toyParent = Node("Toys", null);
			var list = new System.Collections.Generic.List<ToyModeActions>();
			foreach (string page in Pages)
			{
				GameObject toy = Node(page, toys.toyParent, typeof(NavMeshAgent));
				Animated(Quad("Body", toy, Vector3.zero, Texture(page)), "Idle", "Walk", "Attack", "Roar");
				ToyModeActions actions = Add<ToyModeActions>(toy);
				actions.toyController = toys;
				actions.idleAnimation = "Idle";
				actions.walkAnimation = "Walk";
				actions.attackAnimation = "Attack";
				actions.roarAnimation = "Roar";
				actions.roarSound = Clip(page + "_Roar", 1f);
				actions.attackSound = Clip(page + "_Attack", 1f);
				list.Add(actions);
			}
			toys.toys = list.ToArray();
			return toys;
		}

		static void PicturePrompt(GameObject ui)
		{
			// The prompt is placed 1200 units up from the UI root's origin rather than at its
			// centre.
			GameObject prompt = Node("PicturePrompt", ui, new Vector3(0, 1200, 0));
			SocialPictureSharing share = Add<SocialPictureSharing>(prompt);
			share.screenshotPreviewObject = Quad("Preview", prompt, Vector3.zero, null);
			Add<ResizeByScreen>(share.screenshotPreviewObject);
			// The preview quad's renderer is stored separately, and ResizeByScreen is added to the
			// same quad.
			share.screenshotPreviewObjectRend = share.screenshotPreviewObject.GetComponent<Renderer>();
			share.saveSuccessful = Off(Node("Saved", prompt));
			share.savePending = Off(Node("Saving", prompt));
			share.saveFailed = Off(Node("SaveFailed", prompt));
			share.imageProcessing = Off(Node("Processing", prompt));
			share.shutterSound = Clip("Shutter", 0.3f);
			share.watermark = Texture("watermark");
			// Save calls SaveLocal and Close calls ClosePrompt on the sharing component. The four
			// status nodes above are made through Off.
			Button("Save", prompt, new Vector3(-100, -200, 0), share, "SaveLocal");
			Button("Close", prompt, new Vector3(100, -200, 0), share, "ClosePrompt");
		}
	}
}
