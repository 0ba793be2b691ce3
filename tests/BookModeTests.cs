// The jobs of the AR book scene: AR camera, tracking pages and the cover, the viewer, pictures,
// toy mode and the scene's smaller scripts.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Vuforia;
using Xunit;

public class BookModeTests
{
	/// <summary>
	/// Paths of names from a scene root; the viewer and its info panels are checked in several
	/// tests, so a renamed UI object needs only these constants changed.
	/// </summary>
	const string Viewer = "UI Root/Viewer";
	const string Info = "UI Root/Viewer/InfoPanels";
	const string Tracking = "UI Root/Menu_Tracking";

	/// <summary>From the Landing menu into BookMode, tutorial still open.</summary>
	static TestGame InBook() { return TestGame.InMode("BookButton", "BookMode"); }

	/// <summary>
	/// Closes the tutorial first, because the AR camera stays off until then, and then finds one
	/// target: Tracked("Cover") tracks Cover and Tracked("Ant") tracks Page_Ant, each step followed
	/// by one frame so the scene has reacted before the caller asserts.
	/// </summary>
	static TestGame Tracked(string page)
	{
		var game = InBook();
		game.Run("click UI Root/Menu_Tutorial/CloseTutorial", "frames 1", "track " + (page == "Cover" ? page : "Page_" + page), "frames 1");
		return game;
	}

	/// <summary>The first page starts with its scene prefab, the others with their model.</summary>
	static string Spawned(string page) { return "Page_" + page + "/" + page + (page == Scenes.Pages[0] ? "Scene" : "") + "(Clone)"; }

	[Fact]
	public void ARCameraStaysOffUntilTheTutorialCloses()
	{
		var game = InBook();
		Camera arCam = TestGame.Get<Camera>("ARCamera/Camera");
		// The scene allows at most two image targets to be found at once, and this is already set
		// before the tutorial is closed.
		Assert.Equal(2, VuforiaUnity.GetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS));
		// While the tutorial is open, the AR camera is disabled and the book tutorial is shown
		// rather than the card one.
		Assert.False(arCam.enabled);
		Assert.True(TestGame.Find("UI Root/Menu_Tutorial/TutorialBook").activeSelf);
		Assert.False(TestGame.Find("UI Root/Menu_Tutorial/TutorialCard").activeSelf);

		// Closing the tutorial turns on the AR camera and its light and starts the device's back
		// camera.
		game.Run("click UI Root/Menu_Tutorial/CloseTutorial", "frames 1");
		Assert.True(arCam.enabled);
		Assert.True(TestGame.Find("ARCamera/Directional light").activeSelf);
		Assert.True(CameraDevice.Instance.Started);
		Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.Direction);

		// Vuforia glue on the rig and the targets
		Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
		Assert.NotNull(TestGame.Get<ComponentFactoryStarterBehaviour>("ARCamera"));
		// A null from Get<MeshRenderer> means the page target and Word show no mesh of their own.
		Assert.Equal("DepthMask", TestGame.Get<Renderer>("Occluder").sharedMaterial.name);
		Assert.Null(TestGame.Get<MeshRenderer>("Page_Ant"));
		Assert.Null(TestGame.Get<MeshRenderer>("Word"));
		Assert.Equal(0, TestGame.Find("Word").transform.childCount);
	}

	[Fact]
	public void TrackingAPageSpawnsItAndDragPinchResetAndLoseWork()
	{
		var game = Tracked("Grasshopper");
		// Spawned("Grasshopper") is "Page_Grasshopper/GrasshopperScene(Clone)" if Grasshopper is
		// Scenes.Pages[0], else "Page_Grasshopper/Grasshopper(Clone)"; a platter with a Ground
		// child is what tracking spawned.
		GameObject platter = TestGame.Find(Spawned("Grasshopper"));
		Assert.NotNull(platter.transform.Find("Ground"));
		// Tracking plays the TrackingBoop clip through the shared sound source and shows the tap
		// hint, the tracking menu and its reset button, while hiding the pause menu.
		Assert.Equal("TrackingBoop", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		Assert.True(TestGame.Find("Page_Grasshopper/TapMe").activeSelf);
		Assert.True(TestGame.Find(Tracking).activeSelf);
		Assert.False(TestGame.Find("UI Root/Menu_Pause").activeSelf);
		Assert.True(TestGame.Find(Tracking + "/ResetButton").activeSelf);

		// A drag starting at screen point 500,300 turns the platter, so its local rotation is no
		// longer identity.
		game.Run("drag 500 300 100 0");
		Assert.NotEqual(Quaternion.identity, platter.transform.localRotation);
		// Pinch 5000 leaves scale 2, and pinch -3000 then leaves 0.25 rather than the start value
		// of 1, so the two steps do not cancel; a change to how pinch distance maps to scale will
		// move both expected numbers.
		game.Run("pinch 5000");
		Assert.Equal(2f, platter.transform.localScale.x, 3);
		game.Run("pinch -3000");
		Assert.Equal(0.25f, platter.transform.localScale.x, 3);

		// Reset replaces the platter with a new instance (NotSame), which starts at identity
		// rotation and scale 1.
		game.Run("click " + Tracking + "/ResetButton", "frames 1");
		GameObject respawned = TestGame.Find(Spawned("Grasshopper"));
		Assert.NotSame(platter, respawned);
		Assert.Equal(Quaternion.identity, respawned.transform.localRotation);
		Assert.Equal(1f, respawned.transform.localScale.x, 3);

		// found again (as from tracked to extended tracked), then lost once: gestures stop
		game.Run("track Page_Grasshopper", "lose Page_Grasshopper", "frames 1");
		// The rotation is read after the loss and compared after a further drag, so any gesture
		// handling that keeps running after the loss fails this check.
		Assert.False(respawned.GetComponentInChildren<Renderer>().enabled);
		Assert.False(TestGame.Find("Page_Grasshopper/TapMe").activeSelf);
		Assert.True(TestGame.Find("UI Root/Menu_Pause").activeSelf);
		Assert.False(TestGame.Find(Tracking).activeSelf);
		Quaternion lost = respawned.transform.localRotation;
		game.Run("drag 500 300 100 0");
		Assert.Equal(lost, respawned.transform.localRotation);

		// a page that starts with its video spawns nothing but still opens the viewer
		TestGame.Get<DataNode>("Page_Ant").startWith = DataNode.FirstItem.Video;
		// startWith is set on the page's DataNode before Page_Ant is tracked; the drag between
		// track and tap runs against a page with nothing spawned.
		game.Run("track Page_Ant", "frames 1", "drag 500 300 100 0", "tap Page_Ant", "frames 2");
		// Counting children whose names end in (Clone) catches any spawned prefab, whichever model
		// or scene variant it is.
		Assert.Equal(0, TestGame.Find("Page_Ant").transform.Cast<Transform>().Count(t => t.name.EndsWith("(Clone)")));
		Assert.True(TestGame.Find(Viewer).activeSelf);
		game.NoErrors();
	}

	[Fact]
	public void OtherLanguageOnAnUnauthorisedDeviceAsksForValidation()
	{
		var game = InBook();
		// Alpha7 is pressed before tracking, so Page_Ant is found while the other language is set;
		// the validation panel then shows and Ant(Clone) is not spawned.
		game.Run("click UI Root/Menu_Tutorial/CloseTutorial", "key Alpha7", "track Page_Ant", "frames 1");
		Assert.True(TestGame.Find("UI Root/LanguageValidation").activeSelf);
		Assert.Null(TestGame.Find("Page_Ant").transform.Find("Ant(Clone)"));
		// the panel stops taps on the page behind it and asks for a code
		game.Run("tap Page_Ant", "frames 2", "type UI Root/LanguageValidation/KeyEntry/CodeEntry ABCD-1234", "click UI Root/LanguageValidation/KeyEntry/Submit", "frames 2");
		Assert.False(TestGame.Find(Viewer).activeSelf);
		Assert.Equal("Invalid", TestGame.Get<UILabel>("UI Root/LanguageValidation/KeyEntry/CodeEntry/Label").text);
		game.Run("click UI Root/LanguageValidation/Close");
		Assert.False(TestGame.Find("UI Root/LanguageValidation").activeSelf);
		// After the panel closes, tracking the cover leaves it with one child, the same count
		// CoverCyclesThroughItsPrefabs asserts once the cover is lost, so no prefab is spawned
		// there either.
		game.Run("track Cover", "frames 1");
		Assert.Equal(1, TestGame.Find("Cover").transform.childCount);
	}

	[Fact]
	public void CoverCyclesThroughItsPrefabs()
	{
		var game = Tracked("Cover");
		// A found cover starts with AntScene(Clone) and shows the cover arrows, the reset button
		// and the cover tap hint.
		Assert.NotNull(TestGame.Find("Cover").transform.Find("AntScene(Clone)/Ground"));
		Assert.True(TestGame.Find(Tracking + "/CoverArrows").activeSelf);
		Assert.True(TestGame.Find(Tracking + "/ResetButton").activeSelf);
		Assert.True(TestGame.Find("Cover/Cover_TapMe").activeSelf);

		// Tapping the centre of the 1024x768 screen the tests use moves on to the next prefab, and
		// Grasshopper(Clone) hides the reset button and the tap hint; the asserted order is
		// AntScene, Grasshopper, GrasshopperScene, so two Last clicks from GrasshopperScene go
		// back through Grasshopper to AntScene.
		game.Run("tap 512 384", "frames 1");
		Assert.NotNull(TestGame.Find("Cover").transform.Find("Grasshopper(Clone)/Labels"));
		Assert.False(TestGame.Find(Tracking + "/ResetButton").activeSelf);
		Assert.False(TestGame.Find("Cover/Cover_TapMe").activeSelf);
		game.Run("click " + Tracking + "/CoverArrows/Next", "frames 1");
		Assert.NotNull(TestGame.Find("Cover").transform.Find("GrasshopperScene(Clone)/Ground"));
		game.Run("click " + Tracking + "/CoverArrows/Last", "click " + Tracking + "/CoverArrows/Last", "frames 1");
		Assert.NotNull(TestGame.Find("Cover").transform.Find("AntScene(Clone)/Ground"));

		// found again (as from tracked to extended tracked): the shown prefab stays; one loss ends it
		Transform shown = TestGame.Find("Cover").transform.Find("AntScene(Clone)");
		// Assert.Same checks the very Transform, so finding the cover a second time must not
		// respawn the prefab being shown.
		game.Run("track Cover", "frames 1");
		Assert.Same(shown, TestGame.Find("Cover").transform.Find("AntScene(Clone)"));
		// Drag and pinch after the loss must not spawn anything, so the cover keeps its one child.
		game.Run("lose Cover", "frames 1", "drag 500 300 100 0", "pinch 100");
		Assert.Equal(1, TestGame.Find("Cover").transform.childCount);
		Assert.False(TestGame.Find(Tracking).activeSelf);
		game.NoErrors();
	}

	[Fact]
	public void ViewerShowsThePageItsLabelsAndZoom()
	{
		var game = Tracked("Grasshopper");
		// Tapping the tracked page opens the viewer within two frames and stops the object
		// tracker; Close at the end starts it again.
		game.Run("tap Page_Grasshopper", "frames 2");
		Assert.True(TestGame.Find(Viewer).activeSelf);
		Assert.False(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
		Assert.Equal("Grasshopper", TestGame.Get<UILabel>(Info + "/Name").text);
		Assert.StartsWith("Grasshoppers leap", TestGame.Get<UILabel>(Info + "/Description/Text").text);
		Assert.Equal("Grasshopper_Name", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		Assert.NotNull(TestGame.Find(Viewer + "/ObjectPivot").transform.Find("GrasshopperScene(Clone)"));

		// the drag/pinch demo's clip turns and zooms the object stage by stage, then hides the demo
		Transform pivot = TestGame.Find(Viewer + "/ObjectPivot").transform;
		Quaternion before = pivot.localRotation;
		// After 1 second the clip has already turned the pivot; after a further 5 seconds the demo
		// object is inactive.
		game.Run("wait 1");
		Assert.NotEqual(before, pivot.localRotation);
		game.Run("wait 5");
		Assert.False(TestGame.Find(Viewer + "/DragPinchTutorial").activeSelf);

		// the arrows page through the book
		game.Run("click " + Viewer + "/NextArrow");
		Assert.Equal("Ant", TestGame.Get<UILabel>(Info + "/Name").text);
		Assert.StartsWith("Ants live in colonies", TestGame.Get<UILabel>(Info + "/Description/Text").text);
		game.Run("click " + Viewer + "/LastArrow");
		Assert.Equal("Grasshopper", TestGame.Get<UILabel>(Info + "/Name").text);

		// the next page keeps the chosen model mode
		game.Run("click " + Info + "/Model", "click " + Viewer + "/NextArrow");
		// Single fails if no child or more than one child of the pivot is active, so this proves
		// that the Model mode alone carried over to the next page.
		Assert.Equal("Ant(Clone)", pivot.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
		game.Run("click " + Viewer + "/LastArrow", "frames 1");
		// A first click on a label selects it and shows its header and text; the second click at
		// the end of this block deselects it, and the header falls back to Fun Fact, which the
		// vertical info header mirrors.
		game.Run("click " + Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels/Legs", "frames 1");
		Assert.Equal("Legs", TestGame.Get<UILabel>(Info + "/Header").text);
		Assert.StartsWith("Strong back legs", TestGame.Get<UILabel>(Info + "/Description/Text").text);
		Assert.True(TestGame.Get<UIToggle>(Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels/Legs").value);
		Assert.True(TestGame.Find(Info + "/LabelsToggle").activeSelf);
		// LabelsToggle hides the label texts and stops the Labels animation; clicking it again
		// restores both, with Pulse playing.
		game.Run("click " + Info + "/LabelsToggle");
		Assert.False(TestGame.Get<UILabel>(Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels/Wings/Text").enabled);
		Assert.False(TestGame.Get<Animation>(Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels").isPlaying);
		game.Run("click " + Info + "/LabelsToggle");
		Assert.True(TestGame.Get<UILabel>(Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels/Wings/Text").enabled);
		Assert.True(TestGame.Get<Animation>(Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels").IsPlaying("Pulse"));
		game.Run("click " + Viewer + "/ObjectPivot/Grasshopper(Clone)/Labels/Legs", "frames 1");
		Assert.Equal("Fun Fact", TestGame.Get<UILabel>(Info + "/Header").text);
		Assert.Equal(TestGame.Get<UILabel>(Info + "/Header").text, TestGame.Get<UILabel>(Viewer + "/VerticalInfo/Header").text);

		// Voiceover toggles the AudioSource on the viewer object itself.
		game.Run("click " + Info + "/Voiceover");
		Assert.True(TestGame.Get<AudioSource>(Viewer).isPlaying);
		game.Run("click " + Info + "/Voiceover");
		Assert.False(TestGame.Get<AudioSource>(Viewer).isPlaying);

		Assert.Equal(10, TestGame.Get<UIPanel>(Viewer + "/ObjectPivot/Grasshopper(Clone)/LabelPanel").depth);
		before = pivot.localRotation;
		game.Run("drag 300 300 -80 0");
		Assert.NotEqual(before, pivot.localRotation);
		Assert.Null(TestGame.Find(Viewer).transform.Find("DragPinchTutorial"));

		// Zoom switches to the camera panel and gives the active model a ViewerJoystickCreature; 6
		// seconds later the camera demo is hidden and no errors have been logged.
		game.Run("click " + Viewer + "/Zoom", "frames 1");
		Assert.True(TestGame.Find(Viewer + "/CameraPanel").activeSelf);
		Assert.False(TestGame.Find(Info).activeSelf);
		Assert.True(TestGame.Find(Viewer + "/CameraPanel/ZoomJoystick").activeSelf);
		Assert.True(TestGame.Find(Viewer + "/CameraPanel/Toggle_Skeleton").activeSelf);
		Assert.True(pivot.Cast<Transform>().Single(t => t.gameObject.activeSelf).GetComponent<ViewerJoystickCreature>() != null);
		game.Run("wait 6");
		game.NoErrors();
		Assert.False(TestGame.Find(Viewer + "/CameraPanel/CameraDragPinchTutorial").activeSelf);
		// FrontCamera leaves the device camera started and facing front.
		game.Run("click " + Viewer + "/CameraPanel/FrontCamera");
		Assert.True(CameraDevice.Instance.Started);
		Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
		// Be It puts a child named BeIt first under the active model.
		game.Run("click " + Viewer + "/CameraPanel/Toggle_BeIt");
		Assert.Equal("BeIt", pivot.Cast<Transform>().Single(t => t.gameObject.activeSelf).GetChild(0).name);
		game.Run("click " + Viewer + "/CameraPanel/Back", "frames 1");
		Assert.True(TestGame.Find(Info).activeSelf);
		Assert.False(TestGame.Find(Viewer + "/CameraPanel").activeSelf);

		// The video is checked through the log line of the full screen movie call, with three
		// frames for that call to run.
		game.Run("click " + Info + "/Video", "frames 3");
		Assert.Contains("PlayFullScreenMovie: Videos/Grasshopper.m4v", game.Log);

		// Switching to portrait for two frames must move the pivot sideways; the screen is then
		// set back to 1024x768 so the close below runs in landscape.
		float landscapeX = pivot.localPosition.x;
		game.Run("screen 768 1024", "frames 2");
		Assert.NotEqual(landscapeX, pivot.localPosition.x);
		game.Run("screen 1024 768");

		// Closing also empties the description label and restarts the object tracker.
		game.Run("click " + Viewer + "/Close", "frames 2");
		Assert.False(TestGame.Find(Viewer).activeSelf);
		Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
		Assert.Equal(string.Empty, TestGame.Get<UILabel>(Info + "/Description/Text").text);
		game.NoErrors();
	}

	[Fact]
	public void PicturesAreSavedAndRecordingShowsTheSharingModal()
	{
		var game = Tracked("Ant");
		// TakePicture followed by 1.5 seconds saves a numbered screenshot in persistentDataPath;
		// the second picture below gets 002, so the number counts up across pictures.
		game.Run("tap Page_Ant", "frames 2", "click " + Viewer + "/TakePicture", "wait 1.5");
		string shot = Path.Combine(Application.persistentDataPath, "DorviviaScreenshot001.png");
		Assert.True(File.Exists(shot));
		Assert.Equal("Shutter", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		var preview = (Texture2D)TestGame.Get<Renderer>("UI Root/PicturePrompt/Preview").material.mainTexture;
		// The preview texture is as wide as the screen, and the prompt sits at y 0 while shown;
		// after Close and 1.5 seconds it is back at y 1200.
		Assert.Equal(Screen.width, preview.width);
		Assert.Equal(0f, TestGame.Find("UI Root/PicturePrompt").transform.localPosition.y, 1);

		// Save writes a copy into the gallery folder and shows the Saved mark.
		game.Run("click UI Root/PicturePrompt/Save");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gallery", "Dorvivia.png")));
		Assert.True(TestGame.Find("UI Root/PicturePrompt/Saved").activeSelf);
		game.Run("click UI Root/PicturePrompt/Close", "wait 1.5");
		Assert.Equal(1200f, TestGame.Find("UI Root/PicturePrompt").transform.localPosition.y, 1);
		game.Run("click " + Viewer + "/TakePicture", "wait 1.5");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "DorviviaScreenshot002.png")));

		// Record starts recording and shows the eye; a second click stops it, and the log then
		// shows the sharing modal.
		game.Run("click " + Viewer + "/Zoom", "click " + Viewer + "/CameraPanel/Record", "frames 2");
		Assert.True(Everyplay.IsRecording());
		Assert.True(TestGame.Find(Viewer + "/CameraPanel/Record/RecordingEye").activeSelf);
		game.Run("click " + Viewer + "/CameraPanel/Record", "frames 3");
		Assert.False(Everyplay.IsRecording());
		Assert.Contains("Everyplay: sharing modal shown", game.Log);
	}

	[Fact]
	public void ToyModeShowsTheMatchingToyThatRoarsAttacksAndWalks()
	{
		var game = Tracked("Grasshopper");
		// Toy mode shows only the toy of the tracked page, hides the spawned model and moves the
		// Toys root to the page's world position.
		game.Run("click " + Tracking + "/ToyModeToggles/ToyModeOn", "frames 1");
		GameObject toy = TestGame.Find("Toys/Grasshopper");
		Assert.True(toy.activeInHierarchy);
		Assert.False(TestGame.Find("Toys/Ant").activeSelf);
		Assert.False(TestGame.Find(Spawned("Grasshopper")).activeSelf);
		Assert.Equal(TestGame.Find("Page_Grasshopper").transform.position, TestGame.Find("Toys").transform.position);

		// Roar and Attack each play the matching animation on the toy's Body, and Roar also plays
		// the toy's sound.
		game.Run("click " + Tracking + "/RoarAttack/Roar");
		Assert.True(toy.transform.Find("Body").GetComponent<Animation>().IsPlaying("Roar"));
		Assert.Equal("Grasshopper_Roar", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		game.Run("click " + Tracking + "/RoarAttack/Attack");
		Assert.True(toy.transform.Find("Body").GetComponent<Animation>().IsPlaying("Attack"));

		Vector3 before = toy.transform.position;
		// ScreenPoint gives the joystick's position on screen, and InvariantCulture keeps a dot as
		// the decimal sign in the command text whatever the machine's culture.
		Vector2 pad = Commands.ScreenPoint(TestGame.Find(Tracking + "/RoarAttack/Joystick"));
		game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} 0 60", pad.x, pad.y));
		Assert.NotEqual(before, toy.transform.position);

		// Losing the page and finding the cover turns toy mode off entirely: the toggle goes off,
		// the toggles are hidden and toysActive is false.
		game.Run("lose Page_Grasshopper", "track Cover", "frames 1");
		Assert.False(TestGame.Get<UIToggle>(Tracking + "/ToyModeToggles/ToyModeOn").value);
		Assert.False(TestGame.Find("UI Root/Menu_Tracking/ToyModeToggles").activeSelf);
		Assert.False(ToyModeController.instance.toysActive);
		// after the cover, a page shows its model again
		game.Run("lose Cover", "track Page_Grasshopper", "frames 1");
		// Once the cover is lost and the page is found again, the page's model is back and the toy
		// stays hidden.
		Assert.True(TestGame.Find(Spawned("Grasshopper")).activeSelf);
		Assert.False(toy.activeInHierarchy);
	}

	[Fact]
	public void SceneScriptsDoTheirPart()
	{
		var game = InBook();
		// HowToVideo does nothing while the tutorial is open; after the tutorial closes, the same
		// click logs the movie.
		game.Run("click UI Root/Menu_Pause/HowToVideo", "frames 2");
		Assert.DoesNotContain("PlayFullScreenMovie: Videos/HowTo.m4v", game.Log);
		game.Run("click UI Root/Menu_Tutorial/CloseTutorial", "click UI Root/Menu_Pause/HowToVideo", "frames 3");
		Assert.Contains("PlayFullScreenMovie: Videos/HowTo.m4v", game.Log);

		// Over 1.2 seconds the line moves and the finger reaches Spot2, checked as a distance of
		// zero to three decimals.
		Transform line = TestGame.Find("UI Root/Menu_Pause/LinePositioner").transform;
		float y = line.localPosition.y;
		game.Run("wait 1.2");
		Assert.NotEqual(y, line.localPosition.y);
		Assert.Equal(0f, Vector3.Distance(TestGame.Find("UI Root/Menu_Pause/TapHints/Spot2").transform.position, TestGame.Find("UI Root/Menu_Pause/TapHints/Finger").transform.position), 3);

		GameObject fx = TestGame.Find("Effects");
		// Glass is drawn at render queue 3100 with alpha 0.5.
		Renderer glass = fx.transform.Find("Glass").GetComponent<Renderer>();
		Assert.Equal(3100, glass.material.renderQueue);
		Assert.Equal(0.5f, glass.material.color.a);
		// One frame later, Follower has copied Glass's world position; the next check likewise has
		// DepthCamera copy the AR camera's field of view after a frame.
		glass.transform.position = new Vector3(1, 2, 3);
		game.Run("frames 1");
		Assert.Equal(new Vector3(1, 2, 3), fx.transform.Find("Follower").position);
		TestGame.Get<Camera>("ARCamera/Camera").fieldOfView = 40;
		game.Run("frames 1");
		Assert.Equal(40f, fx.transform.Find("DepthCamera").GetComponent<Camera>().fieldOfView);
		// With makeCircle set, one frame places Stone0 at z 5 and Stone1 at x 5, a quarter turn
		// apart on a radius of 5, with heights of -2.5 and -1.25.
		fx.transform.Find("Ring").GetComponent<MakeCircle>().makeCircle = true;
		game.Run("frames 1");
		Assert.Equal(new Vector3(0, -2.5f, 5), fx.transform.Find("Ring/Stone0").localPosition);
		Assert.Equal(new Vector3(5, -1.25f, 0), fx.transform.Find("Ring/Stone1").localPosition);
		// the spawner's looping clip spawns a splash with a sound every 3 seconds
		for (int n = 0; n < 90 && !fx.transform.Find("Spawner").GetComponent<AudioSource>().isPlaying; n++) game.Run("frames 1");
		// The loop above runs frames until the spawner's sound plays, for at most 90 frames, so
		// the test ends instead of looping forever if it never plays; 2.1 seconds later the splash
		// is gone.
		Assert.NotNull(fx.transform.Find("Spawner/Splash(Clone)"));
		game.Run("wait 2.1");
		Assert.Null(fx.transform.Find("Spawner/Splash(Clone)"));
		// Shatter carries a Rigidbody, and fog stays off in this scene until the scene is left.
		Assert.NotNull(fx.transform.Find("Shatter").GetComponent<Rigidbody>());
		Assert.False(RenderSettings.fog);

		// the spawned page model's own scripts
		game.Run("track Page_Ant", "frames 1");
		// On the spawned Ant model, Idle plays at half speed, the label faces the AR camera to
		// within a degree, and Line0's z scale equals its distance to the label, so the line
		// reaches it.
		Transform model = TestGame.Find(Spawned("Ant")).transform;
		Assert.Equal(0.5f, model.Find("Model").GetComponent<Animation>()["Idle"].speed);
		Transform label = model.Find("Labels/Antennae");
		Assert.Equal(0f, Vector3.Angle(label.forward, TestGame.Find("ARCamera/Camera").transform.position - label.position), 1);
		Assert.Equal(Vector3.Distance(model.Find("Line0").position, label.position), model.Find("Line0").localScale.z, 2);
		// The label starts at scale 0.001 and reaches 1 after 3 seconds, and a Sparkle clone
		// appears.
		Assert.Equal(0.001f, label.localScale.x, 4);
		game.Run("wait 3");
		Assert.Equal(1f, label.localScale.x, 3);
		Assert.NotNull(GameObject.Find("Sparkle(Clone)"));

		game.Run("lose Page_Ant", "track Page_Grasshopper", "frames 2");
		Transform platter = TestGame.Find(Spawned("Grasshopper")).transform;
		// On the Grasshopper platter, the ground's texture offset has moved after two frames, and
		// the label sits directly under the platter, not under Model; destroying Model removes the
		// label two frames later.
		Assert.NotEqual(Vector2.zero, platter.Find("Ground").GetComponent<Renderer>().material.mainTextureOffset);
		Assert.NotNull(platter.Find("Label"));
		Assert.Null(platter.Find("Model/Label"));
		Object.Destroy(platter.Find("Model").gameObject);
		game.Run("frames 2");
		Assert.Null(platter.Find("Label"));

		// leaving the scene takes the fog-free effect with it
		game.Run("lose Page_Grasshopper", "click UI Root/Menu_Pause/BackButton", "frames 2");
		// BackButton loads another level, and fog is on again there.
		Assert.NotEqual("BookMode", Application.loadedLevelName);
		Assert.True(RenderSettings.fog);
	}
}
