// The Landing scene: the main menu (intro and mode-selection panels), Options with the language
// unlock panel, and the menu's decoration and layout scripts.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Options is built before the intro so that its close button and SetActiveOnEnable can
		/// point at the Landing object. Layout runs last because it needs the title's label.
		/// </summary>
		static void Landing()
		{
			GameObject ui = UIRoot();
			LandingScreen landing = Add<LandingScreen>(Node("Landing", ui));
			GameObject intro = landing.introPanel = Node("Intro", landing.gameObject);
			// Selection starts off, so only the intro shows at first.
			GameObject selection = landing.selectionPanel = Off(Node("Selection", landing.gameObject));
			GameObject options = Options(ui, landing.gameObject);

			// intro
			LanguageText title = Translated("Title", intro, new Vector3(0, 300, 0), "Landing_Title");
			// Translated sets the label's starting text to the key itself; the prefix, suffix and
			// capital settings go on the LanguageText, not on the label.
			title.prefix = "~ ";
			title.suffix = " ~";
			title.makeCapital = true;
			GameObject start = Widget<UISprite>("StartButton", intro, new Vector3(0, -200, 0), 200, 80);
			// Start swaps the intro panel for the selection panel.
			HideShow toSelection = Add<HideShow>(start);
			toSelection.HideThese = new[] { intro };
			toSelection.ShowThese = new[] { selection };
			Add<PulsingButton>(start).setColorOnClick = true;
			GameObject optionsButton = Widget<UISprite>("OptionsButton", intro, new Vector3(400, 300, 0), 80, 80);
			HideShow showOptions = Add<HideShow>(optionsButton);
			// Empty rather than null, because the options button only shows Options. Hiding the
			// menu behind it is left to SetActiveOnEnable on Options.
			showOptions.HideThese = new GameObject[0];
			showOptions.ShowThese = new[] { options };
			GameObject logo = Node("Logo", intro, new Vector3(0, 150, 0), typeof(UITexture));
			logo.GetComponent<UITexture>().mainTexture = variantTexture;
			Add<LanguageTexture>(logo);
			Node("Flag", intro, new Vector3(-400, 300, 0), typeof(UITexture), typeof(LoadCurrentFlagTexture));
			Add<HideNonEnglish>(Widget<UISprite>("EnglishOnly", intro, new Vector3(0, -300, 0), 300, 40));
			GameObject tips = Widget<UISprite>("Tips", intro, new Vector3(0, -100, 0), 300, 60);
			ObjectCycle cycle = Add<ObjectCycle>(tips);
			// Three tips cycle every 2 s and can be dismissed with a click.
			cycle.CycleObjects = new[] { Node("Tip1", tips), Node("Tip2", tips), Node("Tip3", tips) };
			cycle.cycleTime = 2f;
			cycle.dismissOnClick = true;
			FunFactRandomizer facts = Add<FunFactRandomizer>(Node("FunFacts", intro));
			facts.funFactLabel = Label("FunFact", intro, new Vector3(0, 40, 0), string.Empty);
			facts.funFacts = new[] { "Ants can lift many times their weight.", "Bees dance to show the way.", "Fireflies glow to find each other." };
			GameObject sky = Node("Sky", intro);
			FlyingPlanets planets = Add<FlyingPlanets>(sky);
			planets.topLeftCorner = Node("TopLeft", sky, new Vector3(-600, 400, 0)).transform;
			// The planet pool starts inactive.
			planets.planetPool = new[] { Off(Node("Planet1", sky)), Off(Node("Planet2", sky)) };
			Add<PlanetRotate>(Node("Moon", sky)).rotateAmount = new Vector3(0, 0, 90);
			Add<Filltweener>(Node("Loader", intro, typeof(UISprite)));
			GameObject stars = Node("Stars", intro, typeof(UITexture));
			Add<UITextureScroll>(stars).scrollAmount = new Vector2(0.1f, 0);

			// mode selection
			Button("BookButton", selection, new Vector3(-300, 0, 0), landing, "BookMode");
			Button("CardButton", selection, Vector3.zero, landing, "CardMode");
			Button("VRButton", selection, new Vector3(300, 0, 0), landing, "VRMode");
			// BackToIntro has no widget or collider, so taps never reach it directly. BackButton
			// sends it OnClick instead, and TriggerOnEscape is set on that sender.
			GameObject back = Node("BackToIntro", selection);
			HideShow toIntro = Add<HideShow>(back);
			toIntro.HideThese = new[] { selection };
			toIntro.ShowThese = new[] { intro };
			SendButton("BackButton", selection, new Vector3(-400, 300, 0), back, "OnClick").GetComponent<SendMessageOnClick>().TriggerOnEscape = true;
			ScaleAssets grow = Add<ScaleAssets>(Node("Bugs", selection));
			grow.scaleObjects = new[] { Node("Bug1", grow.gameObject), Node("Bug2", grow.gameObject) };
			GameObject preview = Node("Preview", selection, new Vector3(0, 200, 0));
			PagePreview pages = Add<PagePreview>(preview);
			pages.pages = new[] { Texture("page1"), Texture("page2") };
			pages.pagePreview = Quad("PageImage", preview, Vector3.zero, null).GetComponent<Renderer>();
			// Both toggles share group 1, so under NGUI's grouping turning one on turns the other
			// off; each calls ChangePage on PagePreview.
			Toggle("Page1", preview, new Vector3(-100, -100, 0), pages, "ChangePage").GetComponent<UIToggle>().group = 1;
			Toggle("Page2", preview, new Vector3(100, -100, 0), pages, "ChangePage").GetComponent<UIToggle>().group = 1;
			MiniSlider slider = Add<MiniSlider>(Node("Slider", selection));
			slider.slideObject = Node("Strip", slider.gameObject);

			Layout(ui, title.GetComponent<UILabel>());
		}

		static GameObject Options(GameObject ui, GameObject landing)
		{
			// Options starts off and is a child of the UI root, not of Landing, so hiding Landing
			// leaves it alone.
			GameObject options = Off(Node("Options", ui));
			Options script = Add<Options>(options);
			// The toggle calls ToggleMusic on each change of its value.
			script.musicToggle = Toggle("MusicToggle", options, new Vector3(0, 250, 0), script, "ToggleMusic").GetComponent<UIToggle>();
			script.questionCountLabel = Label("AnswersCount", options, new Vector3(0, 180, 0), string.Empty);
			script.versionLabel = Label("Version", options, new Vector3(0, -320, 0), "1.0");
			Button("ResetButton", options, new Vector3(200, 180, 0), script, "ResetQuestionCount");
			Button("ChangeLanguage", options, new Vector3(0, 100, 0), script, "LoadLanguageScene");
			Button("SupportButton", options, new Vector3(0, 20, 0), script, "SupportEmail");
			Add<EmailOnClick>(Widget<UISprite>("EmailButton", options, new Vector3(-200, -60, 0), 160, 60));
			Add<OpenURLOnTap>(Widget<UISprite>("WebsiteButton", options, new Vector3(0, -60, 0), 160, 60)).url = "http://www.toyshop.example/bugs";
			Add<InlineURLOnClick>(Widget<UISprite>("ShopButton", options, new Vector3(200, -60, 0), 160, 60));
			GameObject close = Widget<UISprite>("CloseButton", options, new Vector3(400, 300, 0), 80, 80);
			// Close hides Options and shows the Landing menu again, bringing back what
			// SetActiveOnEnable hid.
			Add<HideShow>(close).HideThese = new[] { options };
			close.GetComponent<HideShow>().ShowThese = new[] { landing };
			// opening Options hides the menu behind it, brings a shade and hides the Options button
			Add<SetActiveOnEnable>(options).hideObjects = new[] { landing };
			// An empty array rather than null: nothing extra is shown through this script.
			options.GetComponent<SetActiveOnEnable>().showObjects = new GameObject[0];
			// Shade starts off and only comes up through EnableOtherOnEnable, while Badge starts
			// on.
			Add<EnableOtherOnEnable>(options).targetToEnable = Off(Node("Shade", ui, typeof(UISprite)));
			Add<DisableOtherOnEnable>(options).targetToDisable = Node("Badge", ui, typeof(UISprite));
			// The unlock panel and its opening button are placed inside Options.
			Unlock(options);
			return options;
		}

		/// <summary>The language unlock panel: a code, or the purchase through billing.</summary>
		static void Unlock(GameObject options)
		{
			// in front of Options' own buttons, so that taps reach the panel's controls
			GameObject unlock = Off(Node("Unlock", options, new Vector3(0, 0, -10)));
			// The opening button sits in Options, outside the panel, so it stays reachable while
			// the panel is off; it only shows and hides nothing.
			GameObject open = Widget<UISprite>("UnlockButton", options, new Vector3(0, -140, 0), 200, 60);
			AuthHideShow opener = Add<AuthHideShow>(open);
			opener.show = new[] { unlock };
			opener.hide = new GameObject[0];
			KeyEntry(unlock);
		}

		/// <summary>The code entry with Purchase and Restore, checked by an AuthCheck on panel.</summary>
		static void KeyEntry(GameObject panel)
		{
			// KeyEntry starts visible while KeyHelp and InputBlock start off; the AuthCheck on the
			// panel is given all three plus the input.
			GameObject keyEntry = Node("KeyEntry", panel);
			GameObject keyHelp = Off(Node("KeyHelp", panel));
			GameObject block = Off(Node("InputBlock", panel));
			UIInput input = Node("CodeEntry", keyEntry, typeof(UIInput)).GetComponent<UIInput>();
			// The input shows its text through a child label that starts empty.
			input.label = Label("Label", input.gameObject, Vector3.zero, string.Empty);
			AuthCheck auth = Add<AuthCheck>(panel);
			auth.inputBlock = block;
			auth.codeEntry = input;
			auth.keyEntry = keyEntry;
			auth.keyHelp = keyHelp;
			// Submit, Purchase and Restore each call the AuthCheck on the same panel, so every
			// panel built this way checks its own code.
			Button("Submit", keyEntry, new Vector3(0, -80, 0), auth, "OnCodeSubmit");
			Button("Purchase", keyEntry, new Vector3(-200, -160, 0), auth, "PurchaseKey");
			Button("Restore", keyEntry, new Vector3(200, -160, 0), auth, "RestoreKey");
			// Help swaps the code entry for the help view.
			AuthHideShow help = Add<AuthHideShow>(Widget<UISprite>("Help", keyEntry, new Vector3(300, 0, 0), 60, 60));
			help.show = new[] { keyHelp };
			help.hide = new[] { keyEntry };
		}

		/// <summary>What tracking shows for another language on a device not authorised: a backdrop that stops taps behind it, the unlock controls and a close button.</summary>
		static GameObject LanguageValidation(GameObject ui)
		{
			// Ten units nearer the UI camera than the UI root's other children, so it is hit
			// before them.
			GameObject panel = Off(Node("LanguageValidation", ui, new Vector3(0, 0, -10)));
			// The backdrop sits 5 units back inside the panel, behind the panel's own controls, so
			// those still take taps while it covers the screen.
			Widget<UISprite>("Backdrop", panel, new Vector3(0, 0, 5), 4000, 4000);
			KeyEntry(panel);
			// Close hides the panel and shows nothing.
			Switch("Close", panel, new Vector3(400, 300, 0), new[] { panel }, new GameObject[0]);
			return panel;
		}

		/// <summary>Layout scripts that follow the screen size, and widgets that copy another.</summary>
		static void Layout(GameObject ui, UILabel title)
		{
			GameObject layout = Node("Layout", ui);
			ResizeByScreen bg = Add<ResizeByScreen>(Node("Background", layout, typeof(UISprite)));
			// The background scales in both width and height.
			bg.scaleWidth = bg.scaleHeight = true;
			Add<ScaleGraphic>(Node("Banner", layout, typeof(UISprite)));
			PositionByScreen footer = Add<PositionByScreen>(Node("Footer", layout));
			// Only Y is positioned by screen; X keeps its local value.
			footer.setY = true;
			footer.positionByY = -0.5f;
			footer.offsetY = 40;
			Add<ResizeByScreen_WidthByHeight>(Node("Frame", layout)).scaleWidth = true;
			Add<ResizeByScreenHeightByWidth>(Node("Header", layout, typeof(UISprite))).scaleWidth = true;
			OrientationChangeGameObjects orientation = Add<OrientationChangeGameObjects>(Node("Orientation", layout));
			// The portrait and landscape hints are handed over as one-item arrays.
			orientation.verticalObject = new[] { Node("PortraitHint", orientation.gameObject) };
			orientation.horizontalObject = new[] { Node("LandscapeHint", orientation.gameObject) };
			// TitleShadow copies the title label's value.
			Add<MatchLabelValue>(Node("TitleShadow", layout, typeof(UILabel))).targetLabel = title;
			CopyAlpha glow = Add<CopyAlpha>(Node("Glow", layout, typeof(UISprite)));
			glow.widget = title;
			// Glow copies the title's alpha, inverted.
			glow.inverse = true;
			Add<ColorWrapper>(Node("Tint", layout, typeof(UISprite)));
		}
	}
}
