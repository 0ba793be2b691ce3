// The scenes the game loads by name, built in code with only the objects and field links that the
// scripts look up or are wired to, and blank placeholder art. Scene 0 is the preloader.
using System;
using UnityEngine;
using Vuforia;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The texture whose pixels LanguageDictionary swaps per language.</summary>
		public static Texture2D variantTexture;

		/// <summary>
		/// RegisterAll has to run before any of these scenes is built. Controller loads
		/// TrackingBoop through Resources.Load, and each builder is found by the name given to
		/// Engine.RegisterScene. For example, MemoryDumpScene is pointed at "Landing", the name of
		/// the Landing builder here.
		/// </summary>
		public static void RegisterAll()
		{
			// variantTexture is stored in a static field so that Preloader can hand this same
			// Texture2D object to LanguageDictionary. The title_logo entries registered below are
			// keyed by language name.
			variantTexture = Texture("title_logo");
			Resources.Register("flag_English", Texture("flag_English"));
			Resources.Register("flag_German", Texture("flag_German"));
			Resources.Register("title_logo-English", Texture("title_logo-English"));
			Resources.Register("title_logo-German", Texture("title_logo-German"));
			Resources.Register("LanguageTextures/German/title_logo", new Texture2D(8, 8));
			Resources.Register("TrackingBoop", Clip("TrackingBoop", 0.3f));
			Engine.RegisterScene("preloadload", Preloader);
			Engine.RegisterScene("Landing", Landing);
			Engine.RegisterScene("ForceMemoryDumpScene", MemoryDump);
			Engine.RegisterScene("BookMode", BookMode);
			Engine.RegisterScene("ToyMode", ToyMode);
			Engine.RegisterScene("VRMode", VRMode);
		}

		/// <summary>The AR camera rig, kept alive across scenes.</summary>
		static void ARCamera()
		{
			// The rig is a root node, not a child of any scene node, and carries the data-set
			// loading, the audio listener and the tracker-set copy. CopyTrackerDataSets is given a
			// single set name, BugsBook.
			GameObject rig = Node("ARCamera", null, typeof(KeepAliveBehaviour), typeof(DatabaseLoadBehaviour), typeof(AudioListener), typeof(CopyTrackerDataSets));
			rig.GetComponent<CopyTrackerDataSets>().trackerSetNames = new[] { "BugsBook" };
			GameObject cam = Node("Camera", rig, typeof(Camera));
			// The MainCamera tag is what Camera.main looks for, so this is the camera that
			// Camera.main returns.
			cam.tag = "MainCamera";
			GameObject depth = Node("ARDepth", rig);
			GameObject light = Node("Directional light", rig, typeof(Light));
			ARCameraController controller = Add<ARCameraController>(rig);
			// toggleCameras holds only this one camera. arDepth and directionalLight point at the
			// two sibling children made just above.
			controller.toggleCameras = new[] { cam.GetComponent<Camera>() };
			controller.arDepth = depth;
			controller.directionalLight = light;
		}

		static void Preloader()
		{
			// The rig is built in the preloader scene. The ToyMode and VRMode builders create no
			// ARCamera of their own, so in those scenes the AR camera depends on this rig.
			ARCamera();
			GameObject dict = Node("LanguageDictionary", null);
			LanguageDictionary ld = Add<LanguageDictionary>(dict);
			ld.defaultText = Resources.Load("Languages") as TextAsset;
			// LanguageDictionary is given the very object held in variantTexture. Any change it
			// makes to that texture's pixels is seen wherever that reference is used.
			ld.variantTextures = new System.Collections.Generic.List<Texture2D> { variantTexture };

			GameObject music = Node("AppMusic", null);
			AudioSource musicSource = Add<AudioSource>(music);
			musicSource.clip = Clip("MainMusic", 60f);
			musicSource.loop = true;
			musicSource.volume = 0.8f;
			// Both AudioSources sit on the same object, and GetComponent<AudioSource> would return
			// only one of them. So AppMusic tells them apart by the two field links below: the
			// looping music source and the sound source, which has playOnAwake off.
			AudioSource soundSource = Add<AudioSource>(music);
			soundSource.playOnAwake = false;
			AppMusic appMusic = Add<AppMusic>(music);
			appMusic.musicSouce = musicSource;
			appMusic.soundSource = soundSource;
			appMusic.mainMusic = musicSource.clip;

			GameObject ui = UIRoot();
			// The PreloaderScene component sits on its own root node. The loading bar and the
			// language panel it drives are built under the UI root and reach it only through its
			// fields.
			PreloaderScene pre = Add<PreloaderScene>(Node("Preloader", null));
			GameObject loading = Node("LoadingBar", ui);
			pre.loadingBar = loading;
			pre.progressLabel = Label("ProgressLabel", loading, new Vector3(0, 40, 0), string.Empty);
			pre.progressBar = Widget<UISprite>("ProgressBar", loading, Vector3.zero, 400, 20).AddComponent<UISlider>();
			GameObject selection = Off(Node("LanguageSelection", ui));
			pre.languageSelection = selection;
			Translated("Title", selection, new Vector3(0, 250, 0), "Language");
			// Only one language entry is built: a sprite with Label, Check and Flag children. It
			// is given to PreloaderScene as languageOption, with the flag's renderer disabled to
			// start.
			GameObject option = Off(Widget<UISprite>("LanguageOption", selection, new Vector3(0, 150, 0), 400, 70));
			Label("Label", option, new Vector3(40, 0, 0), string.Empty);
			Widget<UISprite>("Check", option, new Vector3(170, 0, 0), 40, 40);
			GameObject flag = Node("Flag", option, new Vector3(-150, 0, 0), typeof(MeshFilter), typeof(MeshRenderer));
			flag.GetComponent<Renderer>().enabled = false;
			pre.languageOption = option;
			Button("NextButton", selection, new Vector3(0, -250, 0), pre, "NextScene");
		}

		static void MemoryDump()
		{
			GameObject ui = UIRoot();
			MemoryDumpScene dump = Add<MemoryDumpScene>(Node("MemoryDump", null));
			// mainSceneName must match a name given to Engine.RegisterScene, here the landing
			// scene.
			dump.mainSceneName = "Landing";
			dump.progress = Widget<UISprite>("Progress", ui, Vector3.zero, 400, 20).AddComponent<UIProgressBar>();
		}
	}
}
