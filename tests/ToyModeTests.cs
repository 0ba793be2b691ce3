// The jobs of the digital toy scene: toy cards, focus, actions and the quiz crates.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the digital toy scene by host commands and checks labels, transforms, materials and
/// animations found by scene path. Each test starts from InToyMode, which goes from Landing through
/// the card button into ToyMode, closes the tutorial and tracks the named cards, then runs one
/// frame. The tests then tap, click, track, lose and wait, checking state after each step. A new
/// TestGame puts statics back to their initial values, so only the persistent folder carries state
/// from one game to the next, as the crate test shows by starting a second game on the same folder.
/// </summary>
public class ToyModeTests
{
	const string Menu = "UI Root/Menu_DigitalToy";
	const string Solo = "UI Root/Menu_DigitalToy/SoloUI";
	const string Quiz = "UI Root/Questions/Content";
	/// <summary>
	/// The crate sits under the Grasshopper card's chamber; the crate test taps it and later
	/// expects its box child to be removed.
	/// </summary>
	const string Crate = "Card_Grasshopper/CullChamber/innerFloor/Child/CrateQuestion/Crate";

	/// <summary>
	/// The persistent folder comes before the params list, so callers pass null to get a fresh temp
	/// folder and still name cards; each card is tracked in its own Run, in order.
	/// </summary>
	static TestGame InToyMode(string persistent = null, params string[] cards)
	{
		TestGame game = TestGame.InMode("CardButton", "ToyMode", persistent);
		game.Run("click UI Root/Menu_Tutorial/CloseTutorial", "frames 1");
		// By this point the scene is expected to have asked the tracker for five image targets at
		// once.
		Assert.Equal(5, Vuforia.VuforiaUnity.GetHint(Vuforia.VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS));
		foreach (string card in cards) game.Run("track Card_" + card);
		game.Run("frames 1");
		return game;
	}

	/// <summary>
	/// Reads the DigitalToy on the card root and returns the transform of its mChild, whose scale
	/// shows whether the toy is focused.
	/// </summary>
	static Transform Child(string toy) { return TestGame.Get<DigitalToy>("Card_" + toy).mChild.transform; }

	[Fact]
	public void TrackedToyCardsShowTheirToys()
	{
		var game = InToyMode(null, "Grasshopper", "Firefly");
		Assert.True(TestGame.Find("Card_Grasshopper/CullChamber/innerFloor/Child/Grasshopper").activeInHierarchy);
		Assert.True(TestGame.Find("Card_Grasshopper/TapMe").activeSelf);
		Assert.True(TestGame.Find(Menu).activeSelf);
		Assert.False(TestGame.Find("UI Root/Menu_Pause").activeSelf);
		Assert.Equal("Tap a bug to play with it", TestGame.Get<UILabel>(Menu + "/SelectedToy").text);
		// With both cards tracked, Grasshopper is nearest the centre; once it is lost, Firefly is
		// chosen, so lost toys drop out of the choice.
		Assert.Equal("Grasshopper", DigitalToy.NearestToyToCenter().name);

		// found again (as from tracked to extended tracked), then lost once
		game.Run("track Card_Grasshopper", "lose Card_Grasshopper", "frames 1");
		Assert.False(TestGame.Find("Card_Grasshopper/CullChamber").activeSelf);
		Assert.False(TestGame.Find("Card_Grasshopper/TapMe").activeSelf);
		Assert.Equal("Firefly", DigitalToy.NearestToyToCenter().name);
		game.Run("lose Card_Firefly", "frames 1");
		// Losing the last tracked card swaps the toy menu for the pause menu.
		Assert.False(TestGame.Find(Menu).activeSelf);
		Assert.True(TestGame.Find("UI Root/Menu_Pause").activeSelf);
	}

	[Fact]
	public void TappingAToyFocusesItOnItsGround()
	{
		var game = InToyMode(null, "Grasshopper", "Firefly");
		// 2.5 seconds lets the focus transition finish before sizes and positions are checked.
		game.Run("tap Card_Grasshopper", "wait 2.5");
		Assert.Equal("Grasshopper", DigitalToyUI.FocusedToy.name);
		// Toys that are not focused shrink to about half, sink their floor to -1 and hide their
		// lid, while the focused toy grows to 1.5.
		Assert.InRange(Child("Firefly").localScale.x, 0.5f, 0.55f);
		Assert.Equal(-1f, TestGame.Find("Card_Firefly/CullChamber/innerFloor").transform.localPosition.y, 3);
		Assert.False(TestGame.Find("Card_Firefly/CullChamber/innerLid").GetComponent<Renderer>().enabled);
		Assert.Equal(1.5f, Child("Grasshopper").localScale.x, 3);
		GameObject ground = TestGame.Find("Card_Grasshopper/Ground");
		Assert.True(ground.activeSelf);
		Assert.Equal(0.75f, ground.GetComponentInChildren<Renderer>().material.GetFloat("_DissolvePower"));
		Assert.Equal("Grasshopper", TestGame.Get<UILabel>(Menu + "/SelectedToy").text);
		Assert.Equal("Spit", TestGame.Get<UILabel>(Solo + "/Action").text);
		Assert.Equal("Hop", TestGame.Get<UILabel>(Solo + "/Walk").text);
		Assert.Equal("Point at the Grasshopper card", TestGame.Get<UILabel>(Menu + "/FocusUI/FocusHere").text);
		Assert.True(TestGame.Find(Solo).activeSelf);

		// Losing the focused card shows the focus prompt instead of the solo controls; tracking it
		// again restores them without a new tap.
		game.Run("lose Card_Grasshopper", "frames 1");
		Assert.True(TestGame.Find(Menu + "/FocusUI").activeSelf);
		Assert.False(TestGame.Find(Solo).activeSelf);
		game.Run("track Card_Grasshopper", "frames 1");
		Assert.True(TestGame.Find(Solo).activeSelf);

		game.Run("click " + Solo + "/ShowAll", "wait 2.5");
		// ShowAll clears the focus and puts scale, floor and labels back, including the
		// placeholder text in the focus prompt.
		Assert.Null(DigitalToyUI.FocusedToy);
		Assert.Equal(1f, Child("Firefly").localScale.x, 3);
		Assert.Equal(0f, TestGame.Find("Card_Firefly/CullChamber/innerFloor").transform.localPosition.y, 3);
		Assert.Equal("Tap a bug to play with it", TestGame.Get<UILabel>(Menu + "/SelectedToy").text);
		Assert.Equal("Point at the [OBJECT] card", TestGame.Get<UILabel>(Menu + "/FocusUI/FocusHere").text);
	}

	[Fact]
	public void IdleRunAndActionButtonsAnimateTheFocusedToy()
	{
		var game = InToyMode(null, "Grasshopper", "Firefly", "Centipede");
		// One shared ground surface: how far its texture offset moves over three frames measures
		// each toy's walking speed.
		Renderer ground = TestGame.Find("Ground/Surface").GetComponent<Renderer>();
		var speeds = new System.Collections.Generic.Dictionary<string, float>();
		foreach (string toy in new[] { "Grasshopper", "Firefly", "Centipede" })
		{
			// The idle button starts the walk, so Walk plays and the button shows its Stop icon.
			game.Run("tap Card_" + toy, "wait 2.5", "click " + Solo + "/IdleButton", "frames 1");
			Animation model = Child(toy).Find(toy + "/Model").GetComponent<Animation>();
			Assert.True(model.IsPlaying("Walk"));
			Assert.True(TestGame.Find(Solo + "/IdleButton/Stop").activeSelf);
			Assert.False(TestGame.Find(Solo + "/IdleButton/Start").activeSelf);
			Vector2 offset = ground.material.mainTextureOffset;
			game.Run("frames 3");
			speeds[toy] = (ground.material.mainTextureOffset - offset).magnitude;
			if (toy == "Centipede")
			{
				// Only the centipede is checked for leg motion: Leg0 must turn between frames.
				Quaternion leg = Child(toy).Find(toy + "/Leg0").localRotation;
				game.Run("frames 2");
				Assert.NotEqual(leg, Child(toy).Find(toy + "/Leg0").localRotation);
			}
			game.Run("click " + Solo + "/ActionButton", "frames 1");
			if (toy != "Firefly")
			{
				// the toy's action clip plays the model's action, then sends it back to walking, or idle where spitting stopped it
				Assert.True(model.IsPlaying(toy == "Grasshopper" ? "Spit" : "Curl"));
				game.Run("wait 0.5");
				// Half a second in, the grasshopper's spit has stopped the walk, so the Start icon
				// is back; the centipede's curl leaves the walk running.
				Assert.Equal(toy == "Grasshopper", TestGame.Find(Solo + "/IdleButton/Start").activeSelf);
				if (toy == "Grasshopper") Assert.True(Child(toy).Find(toy + "/Splash").gameObject.activeSelf);
				game.Run("wait 0.5");
				Assert.True(model.IsPlaying(toy == "Grasshopper" ? "Idle" : "Walk"));
			}
			if (toy == "Firefly")
			{
				Light light = Child(toy).Find("Firefly/Light").GetComponent<Light>();
				Assert.True(light.gameObject.activeSelf);
				float intensity = light.intensity;
				game.Run("frames 2");
				Assert.NotEqual(intensity, light.intensity);
				game.Run("click " + Solo + "/ActionButton");
				Assert.False(light.gameObject.activeSelf);
			}
			// Unfocusing before the next toy makes every pass start from the same state.
			game.Run("click " + Solo + "/ShowAll", "wait 2.5");
		}
		// Speeds are compared with the grasshopper's: an offset change of 0.02 for it means 0.1
		// for the firefly and 0.015 for the centipede.
		Assert.Equal(speeds["Grasshopper"] * 5, speeds["Firefly"], 3);
		Assert.Equal(speeds["Grasshopper"] * 0.75f, speeds["Centipede"], 3);
	}

	[Fact]
	public void CrateQuestionsUnlockAndAreRemembered()
	{
		// One folder for both games, so answers saved by the first game are read by the second.
		string persistent = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		var game = InToyMode(persistent, "Grasshopper");
		// the focused toy's lock opens the true/false question in order, empty answers done; answered before any crate
		game.Run("tap Card_Grasshopper", "wait 2.5", "click " + Solo + "/Lock", "frames 1");
		// The lock's question has two answers; the empty slots 2 and 3 are shown as already done.
		Assert.Equal(new[] { "a) TRUE", "b) FALSE", "", "" }, Enumerable.Range(0, 4).Select(n => TestGame.Get<UILabel>(Quiz + "/Answer" + n + "/Label").text));
		Assert.True(TestGame.Find(Quiz + "/Answer2/Done").activeSelf);
		game.Run("click " + Quiz + "/Answer0", "wait 4.5");
		// Answering slot 0 unlocks question 2, so the lock's question is number 2 for this toy.
		Assert.True(DTQuestions.IsUnlocked("Grasshopper", 2));
		game.NoErrors();
		game.Run("click " + Solo + "/ShowAll", "wait 2.5");

		Renderer outline = TestGame.Find(Crate + "/box/Scaler/polySurface1").GetComponent<Renderer>();
		// The crate outline is red while its question is unanswered and green once it is answered
		// correctly.
		Assert.Equal(Color.red, outline.material.GetColor("_OutlineColor"));
		game.Run("tap " + Crate, "frames 1");
		Assert.True(TestGame.Find(Quiz).activeSelf);
		Assert.StartsWith("When a grasshopper is picked up", TestGame.Get<UILabel>(Quiz + "/Question").text);
		var labels = Enumerable.Range(0, 4).Select(n => TestGame.Get<UILabel>(Quiz + "/Answer" + n + "/Label").text).ToArray();
		// The answers are shuffled, so the three-character prefix such as "a) " is stripped and
		// the texts are sorted before they are compared; the right one is then found by its text.
		Assert.Equal(new[] { "Add extra grip to stick to walls", "Dissolve their food", "Protect from insect attacks", "Provide a safe sleeping surface" }, labels.Select(l => l.Substring(3)).OrderBy(l => l));
		int good = System.Array.FindIndex(labels, l => l.EndsWith("Protect from insect attacks"));

		// (good + 1) % 4 always picks another slot, wrapping 3 to 0, so this is a wrong answer:
		// the hint shows and nothing unlocks.
		game.Run("click " + Quiz + "/Answer" + ((good + 1) % 4));
		Assert.True(TestGame.Find(Quiz + "/Hint").activeSelf);
		Assert.Equal("Wrong", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		Assert.False(DTQuestions.IsUnlocked("Grasshopper", 0));
		game.Run("click " + Quiz + "/Answer" + good, "frames 1");
		Assert.Equal("Correct", TestGame.Get<AudioSource>("NGUITools sound").clip.name);
		Assert.False(TestGame.Find(Quiz).activeSelf);
		// Right after the correct answer the win panel is partway through its fade.
		Assert.InRange(TestGame.Get<UIPanel>("UI Root/Win").alpha, 0.5f, 1f);
		Assert.Equal(Color.green, outline.material.GetColor("_OutlineColor"));
		game.Run("wait 4.5");
		Assert.Equal(0f, TestGame.Get<UIPanel>("UI Root/Win").alpha);
		// After 4.5 seconds the win panel is gone, the prize is full size and the crate's collider
		// is off so it can't be tapped again; two more seconds remove the box.
		Assert.Equal(1f, TestGame.Find(Crate).transform.parent.Find("Prize").localScale.x, 2);
		Assert.False(TestGame.Get<Collider>(Crate).enabled);
		game.Run("wait 2");
		Assert.Null(TestGame.Find(Crate).transform.Find("box"));

		// a restart keeps the answered questions only
		game = InToyMode(persistent);
		Assert.True(DTQuestions.IsUnlocked("Grasshopper", 0));
		Assert.True(DTQuestions.IsUnlocked("Grasshopper", 2));
		Assert.False(DTQuestions.IsUnlocked("Grasshopper", 1));
		game.Run("click UI Root/Menu_Pause/BackButton", "wait 1");
		Assert.Equal("Landing", Application.loadedLevelName);
		game.Run("click UI Root/Landing/Intro/OptionsButton");
		// The options screen counts the two saved answers, with the number in red markup.
		Assert.Equal("You have found [ff0000]2 answers", TestGame.Get<UILabel>("UI Root/Options/AnswersCount").text);
	}
}
