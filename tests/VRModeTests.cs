// The jobs of the VR scene: unlock, look around and explore.
using System.Globalization;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the VR scene through unlocking, looking around by gyro, D-pad, pinch and slider, and the
/// creature viewer. InVR enters the scene through the VR button; Unlocked also scans the target and
/// closes the unlock and tutorial panels. At builds tap and drag commands at an object's screen
/// point, so input lands where the object is drawn. The unlock test reuses one persistent folder to
/// show that a scan is remembered after a restart.
/// </summary>
public class VRModeTests
{
	const string Unlock = "UI Root/VRUnlock";
	const string Explore = "UI Root/ExploreUI";

	static TestGame InVR(string persistent = null) { return TestGame.InMode("VRButton", "VRMode", persistent); }

	static TestGame Unlocked()
	{
		var game = InVR();
		// Scanning unlocks the scene; Continue and Dismiss close the two panels, and the creature
		// test shows that the open tutorial blocks taps.
		game.Run("track VRTarget", "frames 1", "click " + Unlock + "/UnlockAcquired/Continue", "click " + Unlock + "/VRTutorial/Dismiss", "frames 1");
		return game;
	}

	/// <summary>A tap, or a drag by dx, dy, starting at the object's screen point.</summary>
	static string At(GameObject go, string command, float dx = 0, float dy = 0)
	{
		// Gives "command x y", or "drag x y dx dy" for drags; the invariant culture keeps a dot as
		// the decimal sign, so point (120.5, 300) with dx 80 gives "drag 120.5 300 80 0".
		Vector2 p = Commands.ScreenPoint(go);
		string at = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, p.x, p.y);
		return command == "drag" ? at + string.Format(CultureInfo.InvariantCulture, " {0} {1}", dx, dy) : at;
	}

	[Fact]
	public void ScanningTheVRTargetUnlocksWherePaymentDoesNot()
	{
		string persistent = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		var game = InVR(persistent);
		Assert.True(TestGame.Find(Unlock + "/Prompt").activeSelf);
		Assert.False(TestGame.Find(Unlock + "/VRTutorial").activeSelf);
		// Buy and Restore alone leave the scene locked: the banner and the prompt stay.
		game.Run("click " + Unlock + "/Prompt/Buy", "click " + Unlock + "/Prompt/Restore", "wait 1.1");
		Assert.NotNull(TestGame.Find(Unlock + "/LockedBanner"));
		Assert.True(TestGame.Find(Unlock + "/Prompt").activeSelf);
		Assert.False(TestGame.Find(Unlock + "/UnlockAcquired").activeSelf);

		// Tracking the target unlocks it, plays TrackingBoop and stores the flag "true" under
		// "unlockedByScanning"; the banner goes only after Continue and 1.1 seconds.
		game.Run("track VRTarget", "frames 1");
		Assert.Equal("TrackingBoop", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		Assert.True(TestGame.Find(Unlock + "/UnlockAcquired").activeSelf);
		Assert.False(TestGame.Find(Unlock + "/Prompt").activeSelf);
		Assert.Equal("true", PlayerPrefs.GetString("unlockedByScanning"));
		Assert.NotNull(TestGame.Find(Unlock + "/LockedBanner"));
		game.Run("click " + Unlock + "/UnlockAcquired/Continue", "wait 1.1");
		Assert.Null(TestGame.Find(Unlock).transform.Find("LockedBanner"));

		// A second game on the same folder starts at the tutorial instead of the prompt, and the
		// banner goes without a scan.
		game = InVR(persistent);
		Assert.True(TestGame.Find(Unlock + "/VRTutorial").activeSelf);
		Assert.False(TestGame.Find(Unlock + "/Prompt").activeSelf);
		game.Run("wait 1.1");
		Assert.Null(TestGame.Find(Unlock).transform.Find("LockedBanner"));
	}

	[Fact]
	public void LookAroundByGyroDPadZoomAndPrompt()
	{
		var game = Unlocked();
		Transform gyroCam = TestGame.Find("CameraPivot/GyroCamera").transform;
		Transform pivot = TestGame.Find("CameraPivot").transform;
		game.Run("gyro 0.5 0 0 0.866", "frames 20");
		// After 20 frames the camera's forward must be 30 degrees from world forward, to whole
		// degrees.
		Assert.Equal(30f, Vector3.Angle(Vector3.forward, gyroCam.forward), 0);
		// held still, the look-around prompt shows for 4 seconds
		game.Run("wait 5.5");
		Assert.True(TestGame.Find(Explore + "/LookAroundPrompt").activeSelf);
		game.Run("click " + Explore + "/LookAroundPrompt/GotIt");
		// GotIt removes the prompt's arrows, and the prompt hides once its time is up.
		Assert.Null(TestGame.Find(Explore + "/LookAroundPrompt").transform.Find("Arrows"));
		game.Run("wait 4.1");
		Assert.False(TestGame.Find(Explore + "/LookAroundPrompt").activeSelf);


		// An 80-pixel drag on the D-pad turns off the gyro, turns the pivot and shows the gyro
		// button; pressing that button turns the gyro back on and makes the D-pad red again.
		game.Run(At(TestGame.Find(Explore + "/DPad"), "drag", 80, 0));
		Assert.False(TestGame.Get<GyroController>("CameraPivot/GyroCamera").enabled);
		Assert.True(TestGame.Find(Explore + "/GyroButton").activeSelf);
		Assert.NotEqual(Quaternion.identity, pivot.rotation);
		Assert.NotEqual(Color.red, TestGame.Get<UISprite>(Explore + "/DPad").color);
		game.Run("click " + Explore + "/GyroButton");
		Assert.True(TestGame.Get<GyroController>("CameraPivot/GyroCamera").enabled);
		Assert.Equal(Color.red, TestGame.Get<UISprite>(Explore + "/DPad").color);
		Assert.False(TestGame.Find(Explore + "/GyroButton").activeSelf);

		Camera vrCam = gyroCam.GetComponent<Camera>();
		// A pinch narrows the field of view into 35 to 50 degrees; setting the slider to 1 gives
		// 25 degrees.
		game.Run("pinch 500");
		Assert.InRange(vrCam.fieldOfView, 35f, 50f);
		TestGame.Get<UISlider>(Explore + "/ZoomSlider").value = 1f;
		Assert.Equal(25f, vrCam.fieldOfView);

		// upside down in manual look, the view twists back
		game.Run(At(TestGame.Find(Explore + "/DPad"), "tap"));
		// The tap puts the view into manual look first; after one second the pivot, rolled 170
		// degrees, is within 45 degrees of upright.
		pivot.rotation = Quaternion.Euler(0, 0, 170);
		game.Run("wait 1");
		Assert.InRange(Vector3.Angle(Vector3.up, pivot.up), 0f, 45f);

		game.Run("tap " + Explore + "/SettingsButton", "frames 1");
		// Settings hides the camera pivot and Close shows it again.
		Assert.False(pivot.gameObject.activeSelf);
		game.Run("tap UI Root/Settings/Close", "frames 1");
		Assert.True(pivot.gameObject.activeSelf);
	}

	[Fact]
	public void TappingACreatureOpensTheViewerOnItsPage()
	{
		var game = InVR();
		game.Run("track VRTarget", "frames 1", "click " + Unlock + "/UnlockAcquired/Continue");
		game.Run(At(TestGame.Find("Creature_Ant"), "tap"), "frames 1");
		Assert.False(TestGame.Find("UI Root/Viewer").activeSelf);
		game.Run("click " + Unlock + "/VRTutorial/Dismiss", "frames 1");

		// The toggle hides the tap hint and sets the outline to 0; a second click brings back the
		// hint and 0.0125.
		game.Run("click " + Explore + "/TapMeToggle");
		Assert.False(TestGame.Find("Creature_Ant/TapMe").activeSelf);
		Assert.Equal(0f, TestGame.Get<Renderer>("Creature_Ant/Body").material.GetFloat("_Outline"));
		game.Run("click " + Explore + "/TapMeToggle");
		Assert.True(TestGame.Find("Creature_Ant/TapMe").activeSelf);
		Assert.Equal(0.0125f, TestGame.Get<Renderer>("Creature_Ant/Body").material.GetFloat("_Outline"));

		AudioSource background = TestGame.Get<AudioSource>("VRModeInput");
		Assert.True(background.isPlaying);
		// Opening the viewer shows the ant's page, stops its idle animation and the background
		// sound, and hides the explore UI and the camera pivot; Close undoes all of these within
		// two frames.
		game.Run(At(TestGame.Find("Creature_Ant"), "tap"), "frames 1");
		Assert.True(TestGame.Find("UI Root/Viewer").activeSelf);
		Assert.Equal("Ant", TestGame.Get<UILabel>("UI Root/Viewer/InfoPanels/Name").text);
		Assert.False(TestGame.Find("Creature_Ant/TapMe").activeSelf);
		Assert.Equal(0f, TestGame.Get<Animation>("Creature_Ant/Body")["Idle"].speed);
		Assert.False(background.isPlaying);
		Assert.False(TestGame.Find(Explore).activeSelf);
		Assert.False(TestGame.Find("CameraPivot").activeSelf);

		game.Run("click UI Root/Viewer/Close", "frames 2");
		Assert.True(background.isPlaying);
		Assert.True(TestGame.Find(Explore).activeSelf);
		Assert.Equal(1f, TestGame.Get<Animation>("Creature_Ant/Body")["Idle"].speed);
		game.Run("click " + Explore + "/BackButton", "frames 1");
		// Back goes through ForceMemoryDumpScene, and Landing loads one second later.
		Assert.Equal("ForceMemoryDumpScene", Application.loadedLevelName);
		game.Run("wait 1");
		Assert.Equal("Landing", Application.loadedLevelName);
	}
}
