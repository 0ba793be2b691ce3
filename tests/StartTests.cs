// The jobs of the preloader, Landing and memory-dump scenes, run through the host's commands.
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

public class StartTests
{
	const string Options = "UI Root/Options";
	const string Unlock = "UI Root/Options/Unlock/KeyEntry";

	[Fact]
	public void PreloaderShowsProgressThenListsLanguagesAndSavesTheChoice()
	{
		var game = new TestGame();
		// A fresh game begins in the preloader, whose label and bar mirror the dictionary's
		// loading progress, and progress above zero shows that loading has already begun.
		Assert.Equal("Checking Data", TestGame.Get<UILabel>("UI Root/LoadingBar/ProgressLabel").text);
		Assert.Equal(LanguageDictionary.progress, TestGame.Get<UISlider>("UI Root/LoadingBar/ProgressBar").value);
		Assert.True(LanguageDictionary.progress > 0);
		// Opening the options and choosing Change language leads, once loading is done, to the
		// language list in the preloadload scene.
		game.Run("frames 3", "click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/ChangeLanguage", "frames 3");
		Assert.Equal("preloadload", Application.loadedLevelName);
		Assert.False(TestGame.Find("UI Root/LoadingBar").activeSelf);
		// Only the current language, English, is ticked, and each row's flag texture is named
		// after its language.
		Assert.True(TestGame.Find("UI Root/LanguageSelection/lang_English/Check").activeSelf);
		Assert.False(TestGame.Find("UI Root/LanguageSelection/lang_German/Check").activeSelf);
		Assert.Equal("flag_German", TestGame.Get<Renderer>("UI Root/LanguageSelection/lang_German/Flag").material.mainTexture.name);

		// Tapping a row moves the tick, stores the choice under the lang preference and retitles
		// the list in that language.
		game.Run("tap UI Root/LanguageSelection/lang_German");
		Assert.True(TestGame.Find("UI Root/LanguageSelection/lang_German/Check").activeSelf);
		Assert.False(TestGame.Find("UI Root/LanguageSelection/lang_English/Check").activeSelf);
		Assert.Equal("German", PlayerPrefs.GetString("lang"));
		Assert.Equal("Deutsch", TestGame.Get<UILabel>("UI Root/LanguageSelection/Title").text);

		// Next leads on to Landing, which now shows the German title.
		game.Run("click UI Root/LanguageSelection/NextButton", "frames 2");
		Assert.Equal("Landing", Application.loadedLevelName);
		Assert.Equal("~ INSEKTENBUCH ~", TestGame.Get<UILabel>("UI Root/Landing/Intro/Title").text);
		// No errors may have been logged along the way.
		game.NoErrors();

		// Change language forgets the choice; quitting before choosing again writes that to the preferences
		string persistent = Application.persistentDataPath;
		game.Run("click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/ChangeLanguage", "frames 3", "quit");
		// A second game on the same persistent path reads back the preferences that the quit left
		// behind, where the language is blank.
		new TestGame(start: false, persistent: persistent);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("lang"));
	}

	[Fact]
	public void SavedLanguageOtherThanEnglishNeedsAnAuthorisedDevice()
	{
		var game = new TestGame(start: false);
		// The saved choice and the system language are both set before the engine starts, so
		// loading picks German up.
		PlayerPrefs.SetString("lang", "German");
		PlayerPrefs.Save();
		Application.systemLanguage = SystemLanguage.German;
		Engine.Start();
		while (!LanguageDictionary.isReady) game.Run("frames 1");
		Assert.Equal("German", LanguageDictionary.currentLanguage);
		// Four frames later, on Landing, the language has been reset to English, because this
		// device has not been authorised.
		game.Run("frames 4");
		Assert.Equal("Landing", Application.loadedLevelName);
		Assert.Equal("English", LanguageDictionary.currentLanguage);
	}

	[Fact]
	public void UnlockPanelRefusesCodesAndUnpaidPurchases()
	{
		var game = TestGame.AtLanding();
		// A typed code is submitted; the label reads Checking for one frame and then Invalid, and
		// no link is opened.
		game.Run("click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/UnlockButton", "type " + Unlock + "/CodeEntry ABCD-1234", "tap " + Unlock + "/Submit", "frames 1");
		Assert.Equal("Checking", TestGame.Get<UILabel>(Unlock + "/CodeEntry/Label").text);
		game.Run("frames 1");
		Assert.Equal("Invalid", TestGame.Get<UILabel>(Unlock + "/CodeEntry/Label").text);
		Assert.DoesNotContain(game.Log, l => l.StartsWith("OpenURL"));

		// Purchase and Restore with no paid answer leave the panel in place and the language
		// locked.
		game.Run("click " + Unlock + "/Purchase", "click " + Unlock + "/Restore", "frames 1");
		Assert.True(TestGame.Find("UI Root/Options/Unlock").activeInHierarchy);
		Assert.False(AuthCheck.IsLanguageUnlocked());

		// Help swaps the key entry for the help panel.
		game.Run("click " + Unlock + "/Help");
		Assert.True(TestGame.Find("UI Root/Options/Unlock/KeyHelp").activeSelf);
		Assert.False(TestGame.Find(Unlock).activeSelf);
	}

	[Fact]
	public void PaidPurchaseAuthorisesTheDeviceAndRemovesThePanel()
	{
		var game = TestGame.AtLanding();
		game.Run("click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/UnlockButton");
		// test code only: the store answers paid to the panel's purchase handler
		var auth = TestGame.Get<AuthCheck>("UI Root/Options/Unlock");
		// The panel's private handler is bound to the static event by name, and the event's
		// backing field is then read by reflection and invoked with a paid result. If the handler
		// or the event is renamed, CreateDelegate throws or GetField returns null, and the test
		// fails.
		IAPHandler.OnPurchaseFinished += (IAPHandler.PurchaseFinished)System.Delegate.CreateDelegate(typeof(IAPHandler.PurchaseFinished), auth, "HandleOnPurchaseFinished");
		var store = (System.MulticastDelegate)typeof(IAPHandler).GetField("OnPurchaseFinished", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		store.DynamicInvoke(true, "com.telranix.dinosaurbook.languageunlock");
		// One frame later the device is unlocked and the Unlock panel is no longer a child of
		// Options.
		game.Run("frames 1");
		Assert.True(AuthCheck.IsLanguageUnlocked());
		Assert.DoesNotContain(TestGame.Find(Options).transform.Cast<Transform>(), t => t.name == "Unlock");
	}

	[Fact]
	public void TranslationsTexturesAndFlagsFollowTheLanguage()
	{
		var game = TestGame.AtLanding();
		// In English the title, the logo variant and the flag are the English ones, and both the
		// original and the German logo images exist under persistentDataPath.
		Assert.Equal("~ BUGS BOOK ~", TestGame.Get<UILabel>("UI Root/Landing/Intro/Title").text);
		Assert.Equal("title_logo-English", TestGame.Get<UITexture>("UI Root/Landing/Intro/Logo").mainTexture.name);
		Assert.Equal("flag_English", TestGame.Get<UITexture>("UI Root/Landing/Intro/Flag").mainTexture.name);
		Assert.True(File.Exists(Application.persistentDataPath + "/images/original/title_logo.png"));
		Assert.True(File.Exists(Application.persistentDataPath + "/images/German/title_logo.png"));

		// Alpha7 switches to German: the title is translated, the variant texture is 8 wide, and
		// the English-only sprite loses both its image and its collider.
		game.Run("key Alpha7", "frames 1");
		Assert.Equal("~ INSEKTENBUCH ~", TestGame.Get<UILabel>("UI Root/Landing/Intro/Title").text);
		Assert.Equal(8, Scenes.variantTexture.width);
		Assert.False(TestGame.Get<UISprite>("UI Root/Landing/Intro/EnglishOnly").enabled);
		Assert.False(TestGame.Get<Collider>("UI Root/Landing/Intro/EnglishOnly").enabled);

		// Alpha2 returns to English, bringing back the 4-wide variant and the English-only sprite.
		game.Run("key Alpha2", "frames 1");
		Assert.Equal("English", LanguageDictionary.currentLanguage);
		Assert.Equal("~ BUGS BOOK ~", TestGame.Get<UILabel>("UI Root/Landing/Intro/Title").text);
		Assert.Equal(4, Scenes.variantTexture.width);
		Assert.True(TestGame.Get<UISprite>("UI Root/Landing/Intro/EnglishOnly").enabled);
	}

	[Fact]
	public void OptionsMusicAnswersAndSupportLinks()
	{
		var game = TestGame.AtLanding();
		// Writes a saved-questions file of two records, each one a length-prefixed category name
		// followed by a zero int. BinaryWriter stores the ints as four bytes and the chars as
		// UTF-8.
		using (var w = new BinaryWriter(File.Open(DTQuestions.SAVED_QUESTIONS_PATH, FileMode.Create)))
			foreach (string cat in new[] { "Ant", "Bee" }) { w.Write(cat.Length); w.Write(cat.ToCharArray()); w.Write(0); }
		AudioSource music = AppMusic.i.musicSouce;
		// Music starts at 0.8 volume.
		Assert.Equal(0.8f, music.volume, 3);

		// The answer count reflects the two records. The toggle mutes both sources and stores 0
		// under Options_Music, and a second toggle restores 0.8.
		game.Run("click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/MusicToggle");
		Assert.Equal("You have found [ff0000]2 answers", TestGame.Get<UILabel>(Options + "/AnswersCount").text);
		Assert.Equal(0f, music.volume);
		Assert.Equal(0f, AppMusic.i.soundSource.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("Options_Music"));
		game.Run("click " + Options + "/MusicToggle");
		Assert.Equal(0.8f, music.volume, 3);
		Assert.Equal(0.8f, AppMusic.i.soundSource.volume, 3);

		// Reset truncates the file to zero bytes and sets the count to 0.
		game.Run("click " + Options + "/ResetButton");
		Assert.Equal("You have found [ff0000]0 answers", TestGame.Get<UILabel>(Options + "/AnswersCount").text);
		Assert.Equal(0, new FileInfo(DTQuestions.SAVED_QUESTIONS_PATH).Length);

		// Each support button is expected to log an OpenURL or web view entry; the mail text is
		// URL-escaped, and its body must mention the gyroscope.
		game.Run("click " + Options + "/SupportButton", "click " + Options + "/EmailButton", "click " + Options + "/WebsiteButton", "click " + Options + "/ShopButton");
		Assert.Contains(game.Log, l => l.StartsWith("OpenURL: mailto:support@toymaker.example?subject=Sea%20Life%20App%20Support%3a%201.0&body=") && l.Contains("Has%20Gyroscope"));
		Assert.Contains(game.Log, l => l.StartsWith("OpenURL: mailto:support@toyshop.example?subject=Contact%20from%20PlanetsBook"));
		Assert.Contains("OpenURL: http://www.toyshop.example/bugs", game.Log);
		Assert.Contains("Web view: http://www.toyshop.example", game.Log);
		game.NoErrors();
	}

	[Fact]
	public void MusicPlaysOnAcrossScenesAndFadesASoundIn()
	{
		var game = TestGame.AtLanding();
		AppMusic music = AppMusic.i;
		game.Run("click UI Root/Landing/Intro/OptionsButton", "click " + Options + "/ChangeLanguage", "frames 3", "click UI Root/LanguageSelection/NextButton", "frames 2");
		// After leaving Landing and coming back, exactly one AppMusic root exists, it is the same
		// instance as before, and it is still playing.
		Assert.Single(Engine.Roots, r => r.GetComponent<AppMusic>() != null);
		Assert.Same(music, AppMusic.i);
		Assert.True(music.musicSouce.isPlaying);

		// Trace with a 0.5 s sound and a 30 s tune: at 0.3 s the music is silent and the sound
		// plays, by 0.9 s the tune has replaced the music clip, and by 1.2 s it is back at 0.8
		// volume and playing.
		AudioClip sound = Kit.Clip("Roar", 0.5f), tune = Kit.Clip("VRMusic", 30f);
		music.TriggerFadeSoundIntoMusic(sound, tune);
		game.Run("wait 0.3");
		Assert.Equal(0f, music.musicSouce.volume, 2);
		Assert.True(music.soundSource.isPlaying);
		Assert.Equal("Roar", music.soundSource.clip.name);
		game.Run("wait 0.6");
		Assert.Equal("VRMusic", music.musicSouce.clip.name);
		game.Run("wait 0.3");
		Assert.Equal(0.8f, music.musicSouce.volume, 3);
		Assert.True(music.musicSouce.isPlaying);
	}

	[Fact]
	public void ModeButtonsSetTheModeAndLoadItsScene()
	{
		var game = TestGame.AtLanding();
		// The selection panel stays hidden until Start is clicked; the card button then sets
		// CardMode and loads ToyMode.
		Assert.False(TestGame.Find("UI Root/Landing/Selection").activeSelf);
		game.Run("click UI Root/Landing/Intro/StartButton", "click UI Root/Landing/Selection/CardButton", "frames 1");
		Assert.Equal("ToyMode", Application.loadedLevelName);
		Assert.Equal(BookCardToggle.BookOrCard.CardMode, BookCardToggle.currentMode);
	}

	[Fact]
	public void MemoryDumpUnloadsWithProgressThenOpensTheSelection()
	{
		var game = TestGame.InMode("BookButton", "BookMode");
		// From book mode the home button goes through the memory-dump scene, whose progress bar is
		// part-way after three frames.
		game.Run("click UI Root/Menu_Tutorial/HomeButton", "frames 3");
		float progress = TestGame.Get<UIProgressBar>("UI Root/Progress").value;
		Assert.InRange(progress, 0.01f, 0.99f);
		// Half a second later Landing is loaded straight onto its selection panel, and the skip
		// flag has been cleared.
		game.Run("wait 0.5");
		Assert.Equal("Landing", Application.loadedLevelName);
		Assert.True(TestGame.Find("UI Root/Landing/Selection").activeSelf);
		Assert.False(TestGame.Find("UI Root/Landing/Intro").activeSelf);
		Assert.False(LandingScreen.skipToBookCardSelection);
	}
}
