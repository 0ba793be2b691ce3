// The Landing scene's decoration and layout scripts, each doing its one thing when the screen
// size, the time or a click changes.
using UnityEngine;
using Xunit;

public class LandingScriptsTests
{
	const string Intro = "UI Root/Landing/Intro";
	const string Selection = "UI Root/Landing/Selection";
	const string Layout = "UI Root/Layout";

	[Fact]
	public void LayoutFollowsTheScreenSize()
	{
		var game = TestGame.AtLanding();
		// One frame lets the layout scripts read the new 600 by 1200 portrait size.
		game.Run("screen 600 1200", "frames 1");
		// activeHeight 720 over a 1200 high screen: 600 wide is 360 units
		Assert.Equal(360, TestGame.Get<UISprite>(Layout + "/Background").width);
		Assert.Equal(720, TestGame.Get<UISprite>(Layout + "/Background").height);
		Assert.Equal(360, TestGame.Get<UISprite>(Layout + "/Header").width);
		Assert.Equal(360f, TestGame.Find(Layout + "/Frame").transform.localScale.x, 2);
		Assert.Equal(-320f, TestGame.Find(Layout + "/Footer").transform.localPosition.y, 2);
		Assert.Equal(360, TestGame.Get<UISprite>(Layout + "/Banner").width);
		// The orientation hints follow the aspect, so in portrait only the portrait hint shows.
		Assert.True(TestGame.Find(Layout + "/Orientation/PortraitHint").activeSelf);
		Assert.False(TestGame.Find(Layout + "/Orientation/LandscapeHint").activeSelf);

		game.Run("screen 1200 600", "frames 1");
		// Landscape 1200 by 600 at the same 720 height gives 1200 × 720 / 600 = 1440 units.
		Assert.Equal(1440, TestGame.Get<UISprite>(Layout + "/Background").width);
		Assert.False(TestGame.Find(Layout + "/Orientation/PortraitHint").activeSelf);
		Assert.True(TestGame.Find(Layout + "/Orientation/LandscapeHint").activeSelf);
		// The screen is set back to 1024 by 768 before the test ends.
		game.Run("screen 1024 768");
	}

	[Fact]
	public void DecorationsMoveWithTime()
	{
		var game = TestGame.AtLanding();
		// The fun fact is picked from three texts, so any of them passes.
		Assert.Contains(TestGame.Get<UILabel>(Intro + "/FunFact").text, new[] { "Ants can lift many times their weight.", "Bees dance to show the way.", "Fireflies glow to find each other." });
		Assert.True(TestGame.Find(Intro + "/Tips/Tip1").activeSelf);
		Vector3 startScale = TestGame.Find(Intro + "/StartButton").transform.localScale;
		// Just over two seconds is enough for the tips to move on and for the pulsing, scrolling,
		// filling and rotating decorations to leave their start values.
		game.Run("wait 2.1");
		Assert.False(TestGame.Find(Intro + "/Tips/Tip1").activeSelf);
		Assert.True(TestGame.Find(Intro + "/Tips/Tip2").activeSelf);
		Assert.NotEqual(startScale, TestGame.Find(Intro + "/StartButton").transform.localScale);
		Assert.NotEqual(0f, TestGame.Get<UITexture>(Intro + "/Stars").uvRect.x);
		// The loader's fill follows Mathf.PingPong of the game time, rising from 0 to 1 and
		// falling back every two seconds.
		Assert.Equal(Mathf.PingPong(Time.time, 1), TestGame.Get<UISprite>(Intro + "/Loader").fillAmount, 3);
		Assert.NotEqual(0f, TestGame.Find(Intro + "/Sky/Moon").transform.localRotation.eulerAngles.z);
		game.Run("wait 4");
		// The planets take turns, so either one being shown passes.
		Assert.True(TestGame.Find(Intro + "/Sky/Planet1").activeSelf || TestGame.Find(Intro + "/Sky/Planet2").activeSelf);

		// the bugs on the selection panel grow in after their delay
		game.Run("click " + Intro + "/StartButton");
		// Right after the click the bug is still at zero scale while it waits out its delay; three
		// seconds later it has grown to full size.
		Assert.Equal(Vector3.zero, TestGame.Find(Selection + "/Bugs/Bug1").transform.localScale);
		game.Run("wait 3");
		Assert.Equal(Vector3.one, TestGame.Find(Selection + "/Bugs/Bug1").transform.localScale);
	}

	[Fact]
	public void ClicksShowHideAndCopy()
	{
		var game = TestGame.AtLanding();
		UILabel title = TestGame.Get<UILabel>(Intro + "/Title");
		title.alpha = 0.3f;
		TestGame.Get<ColorWrapper>(Layout + "/Tint").color = new Color(0.5f, 0.8f, 1f, 1f);
		// One frame lets the copying scripts pick up the title text, the title alpha and the tint
		// colour.
		game.Run("frames 1");
		Assert.Equal(title.text, TestGame.Get<UILabel>(Layout + "/TitleShadow").text);
		// The glow takes the complement of the title's alpha: 1 − 0.3 = 0.7.
		Assert.Equal(0.7f, TestGame.Get<UISprite>(Layout + "/Glow").alpha, 3);
		Assert.Equal(new Color(0.5f, 0.8f, 1f, 1f), TestGame.Get<UISprite>(Layout + "/Tint").color);

		// Clicking the tips hides them.
		game.Run("click " + Intro + "/Tips");
		Assert.False(TestGame.Find(Intro + "/Tips").activeSelf);

		// Opening the options hides the landing panel and the badge behind a shade, and closing
		// them restores all three.
		game.Run("click " + Intro + "/OptionsButton");
		Assert.False(TestGame.Find("UI Root/Landing").activeSelf);
		Assert.True(TestGame.Find("UI Root/Shade").activeSelf);
		Assert.False(TestGame.Find("UI Root/Badge").activeSelf);
		game.Run("click UI Root/Options/CloseButton");
		Assert.True(TestGame.Find("UI Root/Landing").activeSelf);
		Assert.False(TestGame.Find("UI Root/Shade").activeSelf);
		Assert.True(TestGame.Find("UI Root/Badge").activeSelf);

		// Start swaps the intro for the selection panel and switches off the start button's pulse.
		game.Run("click " + Intro + "/StartButton");
		Assert.True(TestGame.Find(Selection).activeSelf);
		Assert.False(TestGame.Find(Intro).activeSelf);
		Assert.False(TestGame.Get<PulsingButton>(Intro + "/StartButton").enabled);
		game.Run("click " + Selection + "/Preview/Page2");
		Assert.Equal("page2", TestGame.Get<Renderer>(Selection + "/Preview/PageImage").material.mainTexture.name);
		// The drag over the slider plus 0.3 seconds of settling leaves the strip at −250.
		game.Run("drag 500 40 -200 0", "wait 0.3");
		Assert.Equal(-250f, TestGame.Find(Selection + "/Slider/Strip").transform.localPosition.x, 1);
		// Escape leads from the selection back to the intro.
		game.Run("key Escape");
		Assert.True(TestGame.Find(Intro).activeSelf);
		Assert.False(TestGame.Find(Selection).activeSelf);
	}
}
