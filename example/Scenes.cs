/*
 * Registers the main menu and thirty level scenes and builds the main menu, using helpers that
 * every scene builder shares. Make creates a named object under a parent at a position and
 * activity. The other helpers add one interface or physics component on top and hook it to a
 * target's handler given as a method name string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part of the scenes: the objects each scene holds, with their fields set as the scene
/// sets them. The interface lives away from the table, where no tap on the table reaches it.
/// </summary>
public static partial class Scenes
{
	private const float InterfaceX = 10000f;

	public static void Register()
	{
		Engine.AddScene((int)Scene.HousePanning, "HousePanning", BuildMainMenu);
		for (int level = 1; level <= 30; level++)
		{
			// A for loop keeps one variable for all passes, so the copy gives each lambda its own
			// number and Level5 builds level 5 rather than 31.
			int number = level;
			Engine.AddScene((int)Scene.Level1 + level - 1, "Level" + level, () => BuildLevel(number));
		}
		Animator.AddEvent("Grab", "OnGrabAnimationCompleted", 0.5f);
		Animator.AddEvent("ReactOnTap", "ReactionAnimationCompleted", 0.4f);
		Animator.AddEvent("Death", "OnDeathAnimationCompleted", 0.5f);
		// The spring trap reaction names the same method as Death.
		Animator.AddEvent("ReactOnSpringTrap", "OnDeathAnimationCompleted", 0.8f);
		Animator.AddEvent("ReactOnGlueTrap", "OnGlueTrapAnimationComplete", 1f);
	}

	#region Main menu

	/// <summary>
	/// Level buttons are not made with Button: each has only a collider and a LevelSelector, so a
	/// click reaches it as OnClick sent to the object. Settings and the level list start inactive,
	/// and each level's three stars start hidden and blank.
	/// </summary>
	private static void BuildMainMenu()
	{
		Make("GameManager").AddComponent<GameManager>();
		Make("InAppPurchaseHelper").AddComponent<InAppPurchaseHelper>();
		Transform ui = Make("UI Root", null, InterfaceX).transform;

		MainMenuManager menu = Make("MainMenu", ui).AddComponent<MainMenuManager>();
		Atlas(menu, "MainMenu");
		HelpScreen help = BuildHelpScreen(ui);
		menu.HelpScreenGO = help.gameObject;

		Transform home = Make("HomeScreen", ui).transform;
		menu.HomeScreenGO = home.gameObject;
		menu.PlayBtn = Button("Play", home, menu, "OnPlayButtonClick").GetComponent<UISprite>();
		menu.PlayIntoBtn = Button("PlayIntro", home, menu, "OnPlayIntroButtonClick").GetComponent<UISprite>();
		menu.HelpBtn = Button("Help", home, help, "Show").GetComponent<UISprite>();
		menu.SfxButton = Toggle("Sfx", home, menu, "OnSfxButtonClick");
		menu.MusicButton = Toggle("Music", home, menu, "OnMusicButtonClick");
		Button("Quit", home, menu, "QuitThisThing");
		menu.HomeBkg = Make("HomeBackground", home).AddComponent<UITexture>();

		menu.SettingsScreenGO = Make("Settings", ui, 0, false);
		Button("SettingsDone", menu.SettingsScreenGO.transform, menu, "OnSettingsDoneButtonClick");

		LevelProgressionScreen list = Make("LevelProgression", ui).AddComponent<LevelProgressionScreen>();
		Atlas(list, "LevelProgression");
		menu.LevelProgressionScreen = list;
		list.addStatus = Label("AdStatus", list.transform);
		Transform levels = Make("Levels", list.transform, 0, false).transform;
		list.LevelProgressionParentObject = levels.gameObject;
		list.BackBtn = Button("Back", levels, list, "OnBackButtonClick").gameObject;
		for (int i = 0; i < 30; i++)
		{
			GameObject button = Make("Level" + (i + 1), levels);
			button.AddComponent<BoxCollider>();
			LevelSelector selector = button.AddComponent<LevelSelector>();
			selector.LevelIndex = i;
			selector.UnLockedSprite = Sprite("Unlocked", button.transform, "Level_Progression_Unlocked");
			selector.LokedSprite = Sprite("Locked", button.transform, "Level_Progression_Locked");
			selector.Label = Label("Number", button.transform, (i + 1).ToString());
			selector.Star = new UISprite[3];
			for (int s = 0; s < 3; s++)
				selector.Star[s] = Sprite("Star" + (s + 1), button.transform, "Level_Progression_StarBlank", false);
		}
		BuildMessageBox(ui);
	}

	private static HelpScreen BuildHelpScreen(Transform ui)
	{
		HelpScreen help = Make("HelpScreen", ui).AddComponent<HelpScreen>();
		help.Pages = new GameObject[3];
		help.PageButtons = new UIToggle[3];
		for (int i = 0; i < 3; i++)
		{
			help.Pages[i] = Make("HelpPage" + (i + 1), help.transform);
			// The page dots pass no target, so Toggle adds no change handler for them.
			help.PageButtons[i] = Toggle("HelpPageDot" + (i + 1), help.transform, null, null);
		}
		help.PreviousButton = Button("HelpPrevious", help.transform, help, "OnPrevButtonClick");
		help.NextButton = Button("HelpNext", help.transform, help, "OnNextButtonClick");
		return help;
	}

	private static MessageBox BuildMessageBox(Transform ui)
	{
		MessageBox box = Make("MessageBox", ui).AddComponent<MessageBox>();
		Transform screen = Make("MessageBoxScreen", box.transform).transform;
		box.MessageBoxScreen = screen.gameObject;
		box.Title = Label("Title", screen);
		box.Message = Label("Message", screen);
		box.Button1GameObject = Button("Button1", screen, box, "OnButton1Click").gameObject;
		box.Button1Label = Label("Label", box.Button1GameObject.transform);
		box.Button2GameObject = Button("Button2", screen, box, "OnButton2Click").gameObject;
		box.Button2Label = Label("Label", box.Button2GameObject.transform);
		return box;
	}

	#endregion

	#region Building blocks

	/// <summary>
	/// The parent is set before the local position, so x is measured from that parent. An int such
	/// as 0 also selects this overload.
	/// </summary>
	private static GameObject Make(string name, Transform parent = null, float x = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Builds through the first overload, then replaces the position with the full vector and sets
	/// the tag.
	/// </summary>
	private static GameObject Make(string name, Transform parent, Vector3 position, string tag = "Untagged")
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = position;
		go.tag = tag;
		return go;
	}

	private static void Atlas(Component screen, string atlasName)
	{
		// Atlas is appended, so HUD becomes HUDAtlas.
		screen.gameObject.AddComponent<AtlasLoader>().AtlasNames = new[] { atlasName + "Atlas" };
	}

	private static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	private static UISprite Sprite(string name, Transform parent, string spriteName, bool active = true)
	{
		UISprite sprite = Make(name, parent, 0f, active).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// The collider is what Player.Click checks, the sprite takes the button's own name, and args
	/// go to the target method on each click.
	/// </summary>
	private static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, params object[] args)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>().spriteName = name;
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method, args));
		return button;
	}

	private static UIToggle Toggle(string name, Transform parent, MonoBehaviour target, string method)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		UIToggle toggle = go.AddComponent<UIToggle>();
		if (target != null)
			toggle.onChange.Add(new EventDelegate(target, method));
		return toggle;
	}

	private static UISlider Slider(string name, Transform parent, MonoBehaviour target, string method)
	{
		UISlider slider = Make(name, parent).AddComponent<UISlider>();
		slider.onChange.Add(new EventDelegate(target, method));
		return slider;
	}

	/// <summary>
	/// The finish callback is added only when a target is given.
	/// </summary>
	private static T Tween<T>(GameObject go, float duration, MonoBehaviour target = null, string method = null) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		if (target != null)
			tween.onFinished.Add(new EventDelegate(target, method));
		return tween;
	}

	private static TimedDestroy Timed(GameObject go, float time)
	{
		TimedDestroy timed = go.AddComponent<TimedDestroy>();
		timed.time = time;
		return timed;
	}

	private static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	private static AudioClip Clip(string name) { return new AudioClip(name); }

	#endregion
}
