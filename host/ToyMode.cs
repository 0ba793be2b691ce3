// The ToyMode scene: digital toys on their cards, the focus ground and its panels, and the quiz
// crates with their questions.
using UnityEngine;
using Vuforia;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Toy name (a quiz category), its action, and whether it flies.</summary>
		public static readonly string[][] Toys = { new[] { "Grasshopper", "Spit", "" }, new[] { "Firefly", "Light Abdomen", "fly" }, new[] { "Centipede", "Curl", "" } };

		/// <summary>The main controller with the menus it switches, shared by the AR scenes.</summary>
		static MainController Controller(GameObject ui, GameObject tutorial)
		{
			// The controller sits on its own root node together with RefreshCamera and
			// TrackingBeep. Its menus are all created under the UI root. Only Menu_Pause is made
			// without Off; the tracking, digital-toy and unlocked-VR menus go through Off.
			GameObject main = Node("MainController", null, typeof(RefreshCamera));
			MainController mc = Add<MainController>(main);
			// The beep is the TrackingBoop clip that RegisterAll registers, so RegisterAll must
			// have run before this scene is built.
			Add<TrackingBeep>(main).beep = Resources.Load("TrackingBoop") as AudioClip;
			mc.menu_Pause = Node("Menu_Pause", ui);
			mc.menu_Tracking = Off(Node("Menu_Tracking", ui));
			mc.menu_DigitalToy = Off(Node("Menu_DigitalToy", ui));
			mc.menu_UnlockedVR = Off(Node("Menu_UnlockedVR", ui));
			mc.menu_tutorial = tutorial;
			mc.LanguageValidation = LanguageValidation(ui);
			// The reset button and the cover arrows are children of menu_Tracking, so they are
			// shown and hidden with that menu rather than on their own.
			mc.resetAnimButton = Widget<UISprite>("ResetButton", mc.menu_Tracking, new Vector3(400, -300, 0), 80, 80);
			Add<resetbutton>(mc.resetAnimButton);
			mc.coverTrackingArrows = Off(Node("CoverArrows", mc.menu_Tracking));
			Button("BackButton", mc.menu_Pause, new Vector3(-400, 300, 0), mc, "BackToMenu");
			// The Home button is placed on the tutorial panel the caller passes in, not on one of
			// the controller's menus. It calls BackToMenuFromTutorial on mc.
			Button("HomeButton", tutorial, new Vector3(-400, 300, 0), mc, "BackToMenuFromTutorial");
			return mc;
		}

		/// <summary>The tutorial panel that keeps AR off while it shows, with the assets of the chosen mode.</summary>
		static GameObject Tutorial(GameObject ui)
		{
			GameObject tutorial = Node("Menu_Tutorial", ui, typeof(BlockARWhileActive));
			// There is one asset node per mode. LandingScreen sets the static
			// BookCardToggle.currentMode before loading a mode's scene, and that value is what
			// this panel's owner carries into ToyMode, BookMode or VRMode.
			BookCardToggle assets = Add<BookCardToggle>(tutorial);
			assets.bookModeAssets = new[] { Node("TutorialBook", tutorial) };
			assets.cardModeAssets = new[] { Node("TutorialCard", tutorial) };
			assets.vrModeAssets = new[] { Node("TutorialVR", tutorial) };
			HideShow close = Add<HideShow>(Widget<UISprite>("CloseTutorial", tutorial, new Vector3(400, 300, 0), 80, 80));
			close.HideThese = new[] { tutorial };
			// The close button hides the tutorial panel. Its ShowThese gets an empty array rather
			// than being left unset.
			close.ShowThese = new GameObject[0];
			return tutorial;
		}

		/// <summary>
		/// Builds one card from a Toys row: entry 0 names the nodes, the model texture and the
		/// crate lock; entry 1 names the action clip; entry 2 is "fly" or empty. For example,
		/// {"Firefly","Light Abdomen","fly"} gives Card_Firefly with flyingBug true, a "Light
		/// Abdomen" clip on both the bug node and its model, and a Light with FlickeringLight.
		/// </summary>
		static DigitalToy ToyCard(string[] toy, Texture ground)
		{
			string name = toy[0];
			GameObject card = Node("Card_" + name, null, typeof(TrackableBehaviour), typeof(BoxCollider));
			card.GetComponent<BoxCollider>().size = new Vector3(6, 0.2f, 4);
			DigitalToy dt = Add<DigitalToy>(card);
			dt.name = name;
			dt.actionName = toy[1];
			// flyingBug is true only for an exact "fly". Of the three rows in Toys, only Firefly
			// has it.
			dt.flyingBug = toy[2] == "fly";
			dt.myGround = ground;
			GameObject child = Node("Child", card);
			GameObject bug = Node(name, child);
			// The bug node's Animation holds just the action clip, with playAutomatically off. The
			// model below holds Idle, Walk and the same action clip, and modelAnim is kept for the
			// centipede legs.
			Animation action = Animated(bug, toy[1]);
			action.playAutomatically = false;
			GameObject model = Quad("Model", bug, Vector3.zero, Texture(name));
			Animation modelAnim = Animated(model, "Idle", "Walk", toy[1]);
			DigitalToyAnimationHelper helper = Add<DigitalToyAnimationHelper>(bug);
			// the action clip plays the model's action, then sends it back to walking or idle
			if (name == "Grasshopper")
			{
				// The grasshopper's action clip gets two events, GrasshopperSpitStart at 0 s and
				// GrasshopperSpitDrop at 0.5 s, and no ChildAnimation event. Only this toy gets
				// the spit bubble and splash nodes on the helper.
				Event(action[toy[1]], 0f, "GrasshopperSpitStart");
				Event(action[toy[1]], 0.5f, "GrasshopperSpitDrop");
				helper.grasshopperSpitBubble = Node("SpitBubble", bug);
				Animated(helper.grasshopperSpitBubble, "Bubble").playAutomatically = false;
				helper.grasshopperSplashParticle = Off(Node("Splash", bug, typeof(ParticleSystem)));
			}
			else Event(action[toy[1]], 0f, "ChildAnimation", stringParameter: toy[1]);
			// Every toy's action clip ends with a RevertAnimation event at 1 s, whichever branch
			// was taken above.
			Event(action[toy[1]], 1f, "RevertAnimation");
			helper.animationObject = model;
			// objectAnimationNames and objectAnimationSpeedAdjustments are parallel one-entry
			// arrays, so Walk is paired with 1.5.
			helper.objectAnimationNames = new[] { "Walk" };
			helper.objectAnimationSpeedAdjustments = new[] { 1.5f };
			if (name == "Firefly") helper.fireFlyLight = Node("Light", bug, typeof(Light), typeof(FlickeringLight));
			if (name == "Centipede")
				for (int n = 0; n < 2; n++)
				{
					Centileg leg = Add<Centileg>(Node("Leg" + n, bug));
					leg.parentAnim = modelAnim;
					leg.legGroup = n;
				}
			GameObject crateQuestion = Node("CrateQuestion", child);
			// The crate sits 2 units to the side and 0.5 up. Its DTCrateLock nodeName is the toy
			// name, which the Toys summary ties to a quiz category.
			GameObject crate = Node("Crate", crateQuestion, new Vector3(2, 0.5f, 0), typeof(BoxCollider));
			Add<DTCrateLock>(crate).nodeName = name;
			GameObject box = Node("box", crate);
			Animated(box, "BoxJitter", "Unboxing");
			Node("polySurface1", Node("Scaler", box), typeof(MeshRenderer)).GetComponent<Renderer>().sharedMaterial = Material(null);
			Node("Prize", crateQuestion);
			GameObject chamber = Node("CullChamber", card);
			Quad("innerLid", chamber, Vector3.zero, null);
			Quad("innerFloor", chamber, Vector3.zero, null);
			// ToyMode later finds this node with transform.Find("TapMe") directly under the card.
			// Renaming it or moving it deeper would break that lookup.
			Node("TapMe", card, Vector3.up * 2, typeof(UISprite));
			return dt;
		}

		static void ToyMode()
		{
			GameObject ui = UIRoot();
			// This lookup needs UIRoot to have made a direct child named Camera. Find returns null
			// otherwise, and the GetComponent call would then throw.
			Camera uiCam = ui.transform.Find("Camera").GetComponent<Camera>();
			GameObject tutorial = Tutorial(ui);
			// The tutorial is built first because Controller needs it for menu_tutorial and for
			// the Home button.
			MainController mc = Controller(ui, tutorial);
			mc.menu_Viewer = Off(Node("Viewer", ui));
			// This is the four-argument ToyMode builder in Viewer.cs. It puts its toggles and its
			// roar/attack buttons under menu_Tracking, so it has to come after Controller has made
			// that menu.
			mc.toyModeController = ToyMode(ui, mc.menu_Tracking, mc, uiCam);

			// the digital toy menu
			GameObject menu = mc.menu_DigitalToy;
			GameObject go = Node("DigitalToyUI", null, typeof(AudioSource));
			go.GetComponent<AudioSource>().playOnAwake = false;
			DigitalToyUI dui = Add<DigitalToyUI>(go);
			dui.audioUp = Clip("FocusUp", 0.5f);
			dui.audioDown = Clip("FocusDown", 0.5f);
			dui.ground = Node("Ground", null);
			dui.groundRends = new[] { Quad("Surface", dui.ground, Vector3.zero, null).GetComponent<Renderer>() };
			dui.selectedToyLabel = Label("SelectedToy", menu, new Vector3(0, 300, 0), string.Empty);
			dui.topUI = Node("TopUI", menu);
			dui.soloUI = Node("SoloUI", menu);
			dui.focusUI = Node("FocusUI", menu);
			dui.focusHereText = Label("FocusHere", dui.focusUI, Vector3.zero, "Point at the [OBJECT] card");
			dui.actionDescriptionLabel = Label("Action", dui.soloUI, new Vector3(200, -250, 0), string.Empty);
			dui.walkDescriptionLabel = Label("Walk", dui.soloUI, new Vector3(-200, -250, 0), string.Empty);
			GameObject idle = Widget<UISprite>("IdleButton", dui.soloUI, new Vector3(-200, -300, 0), 120, 60);
			// The two DigitalToyButtons get the generic clip names "Idle" and "Action", not a
			// toy's own clip name such as "Spit".
			Add<DigitalToyButton>(idle).clipName = "Idle";
			dui.startIcon = Node("Start", idle);
			dui.stopIcon = Off(Node("Stop", idle));
			Add<DigitalToyButton>(Widget<UISprite>("ActionButton", dui.soloUI, new Vector3(200, -300, 0), 120, 60)).clipName = "Action";
			Button("ShowAll", dui.soloUI, new Vector3(0, -300, 0), dui, "ShowAllCreatures");
			GameObject padlock = Widget<UISprite>("Lock", dui.soloUI, new Vector3(400, 0, 0), 80, 80);
			Node("Padlock", padlock);
			Add<DTLock>(padlock).questionIndex = 2;

			Texture ground = Texture("ground");
			// One card is made per Toys row, in the same order, all sharing the one ground
			// texture, so digitalToys gets three entries.
			dui.digitalToys = System.Array.ConvertAll(Toys, t => ToyCard(t, ground));
			TapMeBookMode tapMes = Add<TapMeBookMode>(mc.gameObject);
			tapMes.coverTapMe = Node("CoverHint", mc.menu_Pause);
			tapMes.coverTapMe2 = Node("CoverHint2", mc.menu_Pause);
			// This scene has no book pages, so the book list is empty and only the cards' TapMe
			// nodes are given.
			tapMes.bookTapMes = new GameObject[0];
			tapMes.digitalToyTapMes = System.Array.ConvertAll(dui.digitalToys, t => t.transform.Find("TapMe").gameObject);
			Questions(ui);
		}

		/// <summary>The quiz panel: content (question, four answers, hint) and the win panel.</summary>
		static void Questions(GameObject ui)
		{
			GameObject go = Node("Questions", ui);
			GameObject content = Node("Content", go);
			DTQuestions q = Add<DTQuestions>(go);
			q.questionLabel = Label("Question", content, new Vector3(0, 200, 0), string.Empty);
			q.hintPanel = Off(Node("Hint", content));
			q.winPanel = Node("Win", ui, typeof(UIPanel)).GetComponent<UIPanel>();
			q.correctAnswerSound = Clip("Correct", 0.5f);
			q.incorrectAnswerSound = Clip("Wrong", 0.5f);
			// There are four answer buttons, stacked 80 units apart: y = 100 - n * 80 gives 100,
			// 20, -60 and -140.
			q.answers = new DTAnswer[4];
			for (int n = 0; n < 4; n++)
			{
				GameObject button = Widget<UISprite>("Answer" + n, content, new Vector3(0, 100 - n * 80, 0), 500, 60);
				Label("Label", button, Vector3.zero, string.Empty);
				DTAnswer answer = q.answers[n] = Add<DTAnswer>(button);
				answer.done = Off(Node("Done", button));
				// Each answer is given the same two clip objects that DTQuestions holds, so both
				// play the same sounds.
				answer.goodSound = q.correctAnswerSound;
				answer.badSound = q.incorrectAnswerSound;
			}
		}
	}
}
