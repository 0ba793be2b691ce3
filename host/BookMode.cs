// The BookMode scene: AR pages and the cover on image targets, the tracking menus, the 3D viewer,
// toy mode and the picture prompt, with blank placeholder prefabs for each page.
using System;
using UnityEngine;
using Vuforia;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Order matters: the first page's target starts with its scene and every later page with
		/// its model. Each name also builds the prefab, texture and clip names used below, such as
		/// "Ant" giving "_Page_Model/Ant", "AntScene" and "Ant_Name".
		/// </summary>
		public static readonly string[] Pages = { "Grasshopper", "Ant" };

		/// <summary>An inactive-lifecycle prefab asset that Resources.Load finds under path.</summary>
		static GameObject Prefab(string path, Action<GameObject> fill)
		{
			// The object takes the part after the first slash, so "_Page_Model/Ant" gives "Ant".
			// With no slash, IndexOf returns -1, the start becomes 0 and the whole path is kept.
			GameObject go = new GameObject(path.Substring(path.IndexOf('/') + 1));
			// fill runs before registering, so the object is complete before anything can look the
			// path up.
			fill(go);
			Resources.Register(path, go);
			return go;
		}

		/// <summary>
		/// Adds one Animation with a one-second clip per name. "Idle" and "Walk" loop, and any
		/// other name, such as "Move_01", plays once.
		/// </summary>
		static Animation Animated(GameObject go, params string[] clips)
		{
			Animation anim = Add<Animation>(go);
			foreach (string clip in clips) anim.AddClip(clip, 1f, clip == "Idle" || clip == "Walk" ? WrapMode.Loop : WrapMode.Once);
			return anim;
		}

		/// <summary>Gives a clip an event that the engine sends to the animated object's scripts when playback passes time.</summary>
		static void Event(AnimationState state, float time, string function, int intParameter = 0, string stringParameter = null)
		{
			// The event goes onto the clip behind the given state, and time is measured in seconds
			// from the clip's start.
			state.clip.AddEvent(new AnimationEvent { functionName = function, time = time, intParameter = intParameter, stringParameter = stringParameter });
		}

		/// <summary>A 3D label on a model: tapping it shows the label's text in the viewer.</summary>
		static GameObject LabelNode(GameObject parent, string category, string subCategory, Vector3 pos)
		{
			// the label's own toggle flips after LabelNode has handled the click
			GameObject label = Node(subCategory, parent, pos, typeof(LabelNode), typeof(LabelToggle), typeof(UIToggle), typeof(BoxCollider));
			// nInfo pairs the page (category) with the part (subCategory); the child label shows
			// subCategory, and LookAtCamera keeps the label turned to the camera.
			LabelNode node = label.GetComponent<LabelNode>();
			node.nInfo = new NodeInfo { category = category, subCategory = subCategory };
			Label("Text", label, Vector3.zero, subCategory);
			Add<LookAtCamera>(label);
			return label;
		}

		/// <summary>
		/// Builds seven prefabs for one page under different folders. The platter ones are named
		/// page + "Scene", which matches the scene names that DataNode and BookCoverCycle ask for.
		/// </summary>
		static void PagePrefabs(string page)
		{
			Prefab("_Page_Model/" + page, go =>
			{
				GameObject model = Quad("Model", go, Vector3.zero, Texture(page));
				Animated(model, "Idle");
				// AnimationSpeedAdjuster's names and speeds are paired by position, so "Idle" here
				// runs at 0.5.
				Add<AnimationSpeedAdjuster>(go).animationObject = model;
				go.GetComponent<AnimationSpeedAdjuster>().objectAnimationNames = new[] { "Idle" };
				go.GetComponent<AnimationSpeedAdjuster>().objectAnimationSpeedAdjustments = new[] { 0.5f };
				GameObject labels = Node("Labels", go);
				GameObject pivots = Node("Pivots", go);
				int n = 0;
				// Ant gets Antennae and Mandibles; any other page, here Grasshopper, gets Legs and
				// Wings.
				foreach (string sub in page == "Ant" ? new[] { "Antennae", "Mandibles" } : new[] { "Legs", "Wings" })
				{
					// n * 2 - 1 puts the first label at x = -1 and the second at x = 1, both two
					// units up.
					GameObject label = LabelNode(labels, page, sub, new Vector3(n * 2 - 1, 2, 0));
					// Pivots and Labels both sit at the root's origin, so each pivot lands exactly
					// on its label; pivot, line and label share the index n.
					Node("Pivot" + n, pivots, label.transform.localPosition);
					GameObject line = Node("Line" + n, go, typeof(LookAtAndStretch));
					line.GetComponent<LookAtAndStretch>().target = label.transform;
					n++;
				}
				LabelFlair flair = Add<LabelFlair>(go);
				// The entrance clip lives on the root, so its event at 0.5 s calls ScaleLabelsIn
				// on the root's scripts, where LabelFlair was just added.
				Event(Add<Animation>(go).AddClip("Entrance", 1f, WrapMode.Once), 0.5f, "ScaleLabelsIn");
				flair.labelParticle = Node("Sparkle", go, typeof(ParticleSystem));
				Add<AudioSource>(go).clip = Clip("Pop", 0.2f);
				// Off, so the pop sounds only when a script plays it and not when the prefab is
				// spawned.
				go.GetComponent<AudioSource>().playOnAwake = false;
			});
			Prefab("_Page_Platter/" + page + "Scene", go =>
			{
				// The ground's material scrolls sideways by 0.1, while the model stands one unit
				// above it.
				Quad("Ground", go, Vector3.zero, Texture("ground")).AddComponent<MaterialScroller>().scrollAmount = new Vector2(0.1f, 0);
				GameObject model = Quad("Model", go, Vector3.up, Texture(page));
				Animated(model, "Idle");
				Add<AudioSource>(go).clip = Clip("Ambience", 5f);
				Node("Dust", go, typeof(ParticleSystem));
				Node("Label", model, Vector3.up, typeof(ModelLabel));
			});
			Prefab("_Viewer_Model/" + page, go =>
			{
				Quad("Model", go, Vector3.zero, Texture(page));
				GameObject labels = Node("Labels", go, typeof(LabelToggleForceAnimation));
				Animated(labels, "Pulse");
				foreach (string sub in page == "Ant" ? new[] { "Antennae", "Mandibles" } : new[] { "Legs", "Wings" })
					LabelNode(labels, page, sub, new Vector3(sub.Length * 10, 50, 0));
				Add<UIPanel>(Node("LabelPanel", go));
			});
			// The scene, BeIt and skeleton views use the same texture name on every page, so only
			// their prefab paths tell the pages apart.
			Prefab("_Viewer_Platter/" + page + "Scene", go => Quad("Scene", go, Vector3.zero, Texture("scene")));
			Prefab("_Viewer_BeIt/" + page, go => Quad("BeIt", go, Vector3.zero, Texture("beit")));
			Prefab("_Viewer_Skeleton/" + page, go => Quad("Skeleton", go, Vector3.zero, Texture("skeleton")));
			Prefab("_Viewer_Joystick/" + page, go =>
			{
				// Body loops Idle and plays Move_01 once.
				Animated(Quad("Body", go, Vector3.zero, Texture(page)), "Idle", "Move_01");
				Add<ViewerJoystickCreature>(go).enableAnimations = true;
			});
		}

		/// <summary>
		/// Builds a root-level image target named "Page_" + page. Its DataNode names the prefabs
		/// PagePrefabs built, so page must be one that PagePrefabs has already run for.
		/// </summary>
		static GameObject PageTarget(string page, DataNode.FirstItem first)
		{
			GameObject target = Node("Page_" + page, null, typeof(TrackableBehaviour), typeof(MeshFilter), typeof(MeshRenderer), typeof(TurnOffBehaviour));
			// A flat 8 by 6 slab, 0.2 thick, lies over the page, so taps on the page hit a
			// collider.
			Add<BoxCollider>(target).size = new Vector3(8, 0.2f, 6);
			DataNode node = Add<DataNode>(target);
			node.startWith = first;
			node.modelPrefab = page;
			node.scenePrefab = page + "Scene";
			node.title = page;
			node.nameAudio = Clip(page + "_Name", 1f);
			node.audioFunFact = Clip(page + "_FunFact", 3f);
			// Only Grasshopper is marked as having a skeleton, although the skeleton prefab is
			// built for every page.
			node.hasSkeleton = page == "Grasshopper";
			node.videoName = page;
			node.nodeInfo = new NodeInfo();
			Add<WireframeTrackableEventHandler>(target);
			// BookMode later finds this child by the name "TapMe", so the name must stay in step
			// with that lookup.
			Node("TapMe", target, Vector3.up, typeof(UISprite));
			return target;
		}

		/// <summary>
		/// Order matters. Page prefabs exist before any target names them, and the controller's
		/// menus exist before buttons, scanline and toy mode are hung on them. Every DataNode is
		/// collected before the viewer is given tapMes.
		/// </summary>
		static void BookMode()
		{
			foreach (string page in Pages) PagePrefabs(page);
			GameObject ui = UIRoot();
			// UIRoot names its camera child "Camera", and this lookup depends on that name.
			Camera uiCam = ui.transform.Find("Camera").GetComponent<Camera>();

			// menus the main controller switches
			GameObject tutorial = Tutorial(ui);
			MainController mc = Controller(ui, tutorial);
			GameObject pause = mc.menu_Pause, tracking = mc.menu_Tracking;
			// The cover arrows sit 400 units either side and call the controller's NextCover and
			// LastCover.
			Button("Next", mc.coverTrackingArrows, new Vector3(400, 0, 0), mc, "NextCover");
			Button("Last", mc.coverTrackingArrows, new Vector3(-400, 0, 0), mc, "LastCover");
			Scanline(pause);
			PlayVideoOnTap howTo = Add<PlayVideoOnTap>(Widget<UISprite>("HowToVideo", pause, new Vector3(400, 300, 0), 80, 80));
			howTo.videoName = "HowTo";
			howTo.blockObjects = new[] { tutorial };

			mc.toyModeController = ToyMode(ui, tracking, mc, uiCam);
			GameObject viewer = Viewer(ui, uiCam);
			mc.menu_Viewer = viewer;
			Viewer v = viewer.GetComponent<Viewer>();
			v.showArrows = true;
			// The viewer's arrows sit 450 either side and 150 below centre, and step it with
			// NextViewer and LastViewer.
			v.arrows = new[] { Button("NextArrow", viewer, new Vector3(450, -150, 0), v, "NextViewer"), Button("LastArrow", viewer, new Vector3(-450, -150, 0), v, "LastViewer") };
			PicturePrompt(ui);

			// image targets: the cover and the pages
			GameObject cover = Node("Cover", null, typeof(TrackableBehaviour));
			BookCoverCycle cycle = Add<BookCoverCycle>(cover);
			// Each name matches a prefab that PagePrefabs registers, alternating scene and model
			// across the two pages.
			cycle.PrefabCycles = new[] { "AntScene", "Grasshopper", "GrasshopperScene", "Ant" };
			Node("Cover_TapMe", cover, typeof(UISprite));
			TapMeBookMode tapMes = Add<TapMeBookMode>(mc.gameObject);
			tapMes.coverTapMe = Node("CoverHint", pause, typeof(UISprite));
			// The first hint lives in the pause menu; the second is found by name on the cover
			// target created just above.
			tapMes.coverTapMe2 = cover.transform.Find("Cover_TapMe").gameObject;
			tapMes.dataNodes = new System.Collections.Generic.List<DataNode>();
			var bookTapMes = new System.Collections.Generic.List<GameObject>();
			// Each pass adds one DataNode and one TapMe, so both lists follow the order of Pages.
			// Page 0 starts with its scene and the rest with their models.
			for (int p = 0; p < Pages.Length; p++)
			{
				GameObject target = PageTarget(Pages[p], p == 0 ? DataNode.FirstItem.Scene : DataNode.FirstItem.Model);
				tapMes.dataNodes.Add(target.GetComponent<DataNode>());
				bookTapMes.Add(target.transform.Find("TapMe").gameObject);
			}
			tapMes.bookTapMes = bookTapMes.ToArray();
			// Book mode has no digital toys, so this is an empty array rather than null.
			tapMes.digitalToyTapMes = new GameObject[0];
			v.bookMode = tapMes;
			Occluders();
		}

		static void Scanline(GameObject pause)
		{
			PauseScanline scan = Add<PauseScanline>(Node("Scanline", pause));
			// Ping and pong mark the scan line's two ends at y = 300 and y = -300, and the line
			// itself hangs under the positioner.
			scan.ping_Line = Node("Ping", pause, new Vector3(0, 300, 0)).transform;
			scan.pong_Line = Node("Pong", pause, new Vector3(0, -300, 0)).transform;
			scan.linePositioner = Node("LinePositioner", pause).transform;
			scan.scanLine = Node("Line", scan.linePositioner.gameObject, typeof(UITexture)).GetComponent<UITexture>();
			TapMeCycler cycler = Add<TapMeCycler>(Node("TapHints", pause));
			cycler.tapMe = Node("Finger", cycler.gameObject);
			// Two hint spots sit 200 either side of the cycler for the finger to move between.
			cycler.tapTargets = new[] { Node("Spot1", cycler.gameObject, new Vector3(-200, 0, 0)).transform, Node("Spot2", cycler.gameObject, new Vector3(200, 0, 0)).transform };
		}

		/// <summary>Vuforia glue in the scene: an occluder masked out and a word target's mesh turned off.</summary>
		static void Occluders()
		{
			GameObject occluder = Node("Occluder", null, typeof(MeshRenderer), typeof(MaskOutBehaviour));
			occluder.GetComponent<MaskOutBehaviour>().maskMaterial = Material(null);
			// The mask material has no texture and is named DepthMask on the same instance the
			// behaviour holds.
			occluder.GetComponent<MaskOutBehaviour>().maskMaterial.name = "DepthMask";
			GameObject word = Node("Word", null, typeof(MeshRenderer), typeof(TurnOffWordBehaviour));
			Node("Text", word, typeof(MeshRenderer));
			GameObject fx = Node("Effects", null);
			Add<EnableFogWithObject>(Node("Fog", fx));
			// 3100 is past Unity's standard transparent queue (3000), so the glass draws after
			// ordinary transparent objects.
			Add<RenderQueue>(Quad("Glass", fx, Vector3.zero, null)).renderQueue = 3100;
			// Glass is found by name under fx, where the quad was made just above.
			Add<AnimateTextureColor>(fx).targetRenderer = fx.transform.Find("Glass").GetComponent<Renderer>();
			fx.GetComponent<AnimateTextureColor>().alpha = 0.5f;
			Add<FollowObject>(Node("Follower", fx)).target = fx.transform.Find("Glass");
			MakeCircle circle = Add<MakeCircle>(Node("Ring", fx));
			// Four Stone children give MakeCircle points to arrange, and they exist before mPoint
			// is set.
			for (int n = 0; n < 4; n++) Node("Stone" + n, circle.gameObject);
			circle.mPoint = MakeCircle.PointStyle.Center;
			SpawnParticles spawner = Add<SpawnParticles>(Node("Spawner", fx));
			spawner.spawnPos = spawner.transform;
			spawner.particles = new[] { Engine.MakeAsset(Node("Splash", null, typeof(ParticleSystem))) };
			spawner.sounds = new[] { Clip("Splash", 0.5f) };
			// The three-second clip loops with an event at 1 s, so Spawn is called once per loop
			// with 0 as its int argument.
			Event(Add<Animation>(spawner.gameObject).AddClip("Splash", 3f, WrapMode.Loop), 1f, "Spawn", 0);
			// below the book, out of the cameras' way
			Add<ShatterMaker>(Node("Shatter", fx, new Vector3(0, -100, 0)));
			fx.transform.Find("Shatter").gameObject.AddComponent<MeshRenderer>();
			GameObject depthCam = Node("DepthCamera", fx, typeof(Camera), typeof(MatchCameraDimensions));
			// The depth camera copies the dimensions of the first of ARCameraController's toggle
			// cameras.
			depthCam.GetComponent<MatchCameraDimensions>().cameraToMatch = ARCameraController.i.toggleCameras[0];
		}
	}
}
