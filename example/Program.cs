// The host's part, done by the Unity editor and player in the real game: builds the scenes the scripts
// look up (blank placeholder art and sound), then reads one command a line, each what a player's tap
// does, runs one frame and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each name is both a Scroller button and a gun prefab, in this order, so "gun Pistol" finds
	/// the button at index 1, at x 0 (x is -1.5 + 1.5 × index).
	/// </summary>
	static readonly string[] gunNames = { "Ak47", "Pistol", "Minigun" };
	/// <summary>
	/// Paths that State reads in any scene but Main, printing each one's local z; both must be
	/// active there, which BuildRocketScene gives.
	/// </summary>
	static readonly string[] seats = { "Truck/Seat", "Jeep/Seat" };

	// Each command: what must be shown for the player to tap it ({0} is the command's argument; null for
	// none), and what the tap does.
	static readonly Dictionary<string, (string shown, Action<ButtonHandler, GameObject, string> tap)> commands = new Dictionary<string, (string, Action<ButtonHandler, GameObject, string>)>
	{
		// The argument fills {0} before the lookup, so "gun Minigun" needs
		// Canvas1/PlayPanel/Scroller/Minigun to be found active, and ClickBtn then gets that
		// object's Button.
		["gun"] = ("Canvas1/PlayPanel/Scroller/{0}", (handler, button, name) => handler.ClickBtn(button.GetComponent<Button>())),
		["fire"] = ("Canvas1/PlayPanel/FireBtn", (handler, button, arg) => handler.press()),
		["release"] = ("Canvas1/PlayPanel/FireBtn", (handler, button, arg) => handler.unpress()),
		["mode"] = ("Canvas1/PlayPanel", (handler, panel, arg) => handler.ChangeFireType()),
		["zoom"] = ("Canvas1/PlayPanel/ZoomInOut", (handler, button, arg) => handler.ZoomInOut()),
		["slow"] = ("Canvas1/PlayPanel", (handler, panel, arg) => handler.SlowMotion()),
		["settings"] = ("Canvas1/PlayPanel", (handler, panel, arg) => handler.Setting()),
		["info"] = ("Canvas1/PlayPanel", (handler, panel, arg) => handler.ShowInfo()),
		["menu"] = ("Canvas1/PlayPanel", (handler, panel, arg) => handler.MenuPanel(0)),
		["toggle"] = ("Canvas/SettingPanel/SettingBg/{0}", (handler, toggle, name) => toggle.GetComponent<Toggle>().isOn = !toggle.GetComponent<Toggle>().isOn),
		["volume"] = ("Canvas/SettingPanel/VolumeSlider", (handler, slider, value) => slider.GetComponent<Slider>().value = float.Parse(value)),
		["save"] = ("Canvas/SettingPanel", (handler, panel, arg) => handler.SaveSetting()),
		["closeinfo"] = ("Canvas/InfoPanel", (handler, panel, arg) => handler.ClossInfo()),
		["rate"] = ("Canvas/RateUsPopUp", (handler, popup, arg) => handler.ratepressed()),
		["later"] = ("Canvas/RateUsPopUp", (handler, popup, arg) => handler.laterpressed()),
		["nothanks"] = ("Canvas/RateUsPopUp", (handler, popup, arg) => handler.nothankspressed()),
		["bazooka-no"] = ("Canvas/PlayBazookaPopUp", (handler, popup, arg) => handler.Nothanks()),
		["yes"] = ("Canvas/Exit", (handler, panel, arg) => handler.yes()),
		["no"] = ("Canvas/Exit", (handler, panel, arg) => handler.No()),
		["back"] = (null, (handler, none, arg) => Host.Press(KeyCode.Escape)),
		["land"] = ("Ground", (handler, ground, arg) => Land(ground)),
	};

	/// <summary>
	/// Prints the state after starting, then one state line for each input line, until input ends
	/// or Application.Quit sets Host.quit.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.WriteLine(State());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
	}

	/// <summary>
	/// Starts the application: the Main scene, then one frame.
	/// </summary>
	public static void Start()
	{
		// With the invariant culture, "volume 0.5" and "wait 1.5" parse with a dot, and State
		// prints the camera size with a dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Destroys whatever a previous Start left and rewinds time and input, so Start can run
		// again in the same process.
		Host.Reset();
		// LoadScene, and any load queued by Application.LoadLevelAsync, call the builder
		// registered under that scene name; a name not registered here throws
		// KeyNotFoundException.
		Host.scenes["Main"] = BuildMain;
		Host.scenes["RocketScene"] = BuildRocketScene;
		// LoadScene runs Awake and OnEnable on Main's active objects; Start and the first Update
		// wait for the frame below.
		SceneManager.LoadScene("Main");
		Host.Frame();
	}

	/// <summary>
	/// Does what the command's tap does and runs one frame ("wait SECONDS" runs that many seconds of frames),
	/// then returns the state line.
	/// </summary>
	public static string Command(string line)
	{
		// A count of 2 keeps the rest of the line as one argument: "volume 0.5" gives arg "0.5",
		// and a bare "save" gives "".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// Parsed for every command, since both wait and volume need a number; an empty or
		// non-numeric arg leaves number false.
		bool number = float.TryParse(arg, out float seconds);
		if (words[0] == "wait" && number)
		{
			// Frames advance in steps of 1/60 s, so "wait 0.5" runs 30 frames; a value under half
			// a step rounds to 0, and a negative one runs none either.
			for (int frame = (int)Math.Round(seconds / Host.step); frame > 0; frame--)
				Host.Frame();
			return State();
		}
		// A wait without a number falls through to here and is unknown, as is a volume without a
		// number, which keeps float.Parse in its tap from throwing.
		if (!commands.TryGetValue(words[0], out var command) || words[0] == "volume" && !number)
			return "unknown command: " + line;
		// A null template marks the one command with nothing on screen (back); a template without
		// {0} ignores the argument.
		string path = command.shown == null ? null : string.Format(command.shown, arg);
		GameObject shown = path == null ? null : GameObject.Find(path);
		// Find sees only active objects, so a tap on a hidden button or panel is refused and the
		// handler is never called.
		if (path != null && shown == null)
			return path + " is not shown";
		// Looked up on every command because only Main builds a ButtonHandler; elsewhere null is
		// passed, which the back tap does not use.
		command.tap(GameObject.Find("ButtonHandler")?.GetComponent<ButtonHandler>(), shown, arg);
		// Once a tap has called Application.Quit, no further frame runs.
		if (!Host.quit)
			Host.Frame();
		return State();
	}

	/// <summary>
	/// Every shell touches the Ground, reported to both sides as the physics would.
	/// </summary>
	static void Land(GameObject ground)
	{
		// The tag search sees only objects in the scene, so the shell prefab is skipped and only
		// the copies made from it land.
		foreach (GameObject shell in GameObject.FindGameObjectsWithTag("shell"))
		{
			// The Ground's scripts hear of each shell first, then that shell's scripts hear of the
			// Ground, each with a Collision2D naming the other's collider.
			ground.SendMessage("OnCollisionEnter2D", new Collision2D(shell.GetComponent<Collider2D>()));
			shell.SendMessage("OnCollisionEnter2D", new Collision2D(ground.GetComponent<Collider2D>()));
		}
	}

	/// <summary>
	/// Builds the one line printed after each command. In Main it reads the handler's current gun
	/// and its Smoke, Smoke2 and ak47Spark children, which Gun gives every gun, plus the handler's
	/// labels, light and audio source.
	/// </summary>
	public static string State()
	{
		string scene = SceneManager.GetActiveScene().name;
		if (scene != "Main")
			return "scene " + scene + string.Concat(seats.Select(seat => " | " + seat + " z " + GameObject.Find(seat).transform.localPosition.z));
		ButtonHandler handler = GameObject.Find("ButtonHandler").GetComponent<ButtonHandler>();
		Transform gun = handler.currentActiveGun.transform;
		AudioSource audio = handler.audioSource;
		// Smoke counts as on when either of the two systems is playing with emission enabled.
		bool smoke = new[] { "Smoke", "Smoke2" }.Select(name => gun.Find(name).GetComponent<ParticleSystem>()).Any(system => system.isPlaying && system.enableEmission);
		// Find skips inactive objects and a missing object converts to false, so the loading text
		// appears only while LoadingPanel is shown.
		GameObject loading = GameObject.Find("Canvas/LoadingPanel");
		// The camera size prints with two decimals (2.5 as 2.50); sound shows the clip's name only
		// while the AudioSource is still inside the clip's length, else "-".
		return "scene Main | gun " + handler.DisplayName.text + " | " + handler.firetypetext.text
			+ " | shells " + GameObject.FindGameObjectsWithTag("shell").Length
			+ " | spark " + On(gun.Find("ak47Spark").gameObject.activeSelf) + " flash " + On(handler.firelight.gameObject.activeSelf) + " smoke " + On(smoke)
			+ " | sound " + (audio.isPlaying ? audio.clip.name : "-")
			+ " | camera " + Camera.main.orthographicSize.ToString("0.00") + " | time " + Time.timeScale
			+ " | Canvas " + Panels("Canvas") + " | Canvas1 " + Panels("Canvas1")
			+ (loading ? " | loading " + loading.GetComponent<Loading>().loadingText.text : "");
	}

	static string On(bool on) => on ? "on" : "off";

	/// <summary>
	/// Lists, in creation order, the names of the canvas's direct children whose own activeSelf is
	/// true; at start Canvas gives [PlayBazookaPopUp] and Canvas1 gives [PlayPanel].
	/// </summary>
	static string Panels(string canvas)
	{
		Transform parent = GameObject.Find(canvas).transform;
		return "[" + string.Join(",", Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(panel => panel.gameObject.activeSelf).Select(panel => panel.name)) + "]";
	}

	/// <summary>
	/// The position is local to the parent, with z 0. An object made inactive gets no Awake or
	/// OnEnable when the scene starts; these run once SetActive(true) makes it active in the
	/// hierarchy.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		if (!active)
			made.SetActive(false);
		return made;
	}

	/// <summary>
	/// A child object holding the Text that a script writes to.
	/// </summary>
	static Text Label(string name, GameObject parent) => Make(name, parent.transform).AddComponent<Text>();

	/// <summary>
	/// Main's builder, called inside LoadScene. Awake runs only after it returns, so the handler
	/// fields set below are in place by then. Frames call Start and Update in creation order, and
	/// the ButtonHandler is the last object left in the scene.
	/// </summary>
	static void BuildMain()
	{
		GameObject camera = Make("Main Camera");
		// Camera.main finds the camera by this tag, and State prints its orthographicSize.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 2.5f;

		AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
		ads.Banner_Id = "banner-placeholder";
		ads.Interstitial_Ids = new[] { "interstitial-0-placeholder", "interstitial-1-placeholder" };
		ads.test_mode = true;

		// The flash starts inactive; State reports it through handler.firelight's activeSelf.
		GameObject flash = Make("GunFlashLight", Make("Lights").transform, active: false);
		flash.AddComponent<Light>();
		flash.AddComponent<Autooff>();

		AudioMixer mixer = new AudioMixer { name = "MasterMixer" };
		GameObject shell = Make("Shell");
		// The tag is what the shell count in State and the land command search for. Host.Prefab
		// then takes this original out of the scene, so only copies are counted.
		shell.tag = "shell";
		shell.AddComponent<Collider2D>();
		shell.AddComponent<AudioSource>().clip = new AudioClip { name = "shell drop", length = 0.2f };
		shell.AddComponent<shellsound>();
		Host.Prefab(shell);

		GameObject canvas = Make("Canvas");
		canvas.AddComponent<CanvasScript>();
		GameObject settingPanel = Make("SettingPanel", canvas.transform, active: false);
		GameSetting setting = settingPanel.AddComponent<GameSetting>();
		setting.masterMixer = mixer;
		setting.volumeslider = Make("VolumeSlider", settingPanel.transform).AddComponent<Slider>();
		// Unity's Slider raises onValueChanged when its value changes, so the volume command
		// reaches SetMusicLevel through this listener.
		setting.volumeslider.onValueChanged.AddListener(value => setting.SetMusicLevel());
		GameObject settingBg = Make("SettingBg", settingPanel.transform);
		foreach (string name in new[] { "BulletDropSoundToggle", "SmokeToggle", "VibToggle", "BulletDropToggle", "FlashToggle" })
		{
			GameObject toggleObject = Make(name, settingBg.transform);
			Toggle toggle = toggleObject.AddComponent<Toggle>();
			// Each toggle passes itself, so one ToggleBtnClick serves all five, told apart by the
			// toggle it gets.
			toggle.onValueChanged.AddListener(isOn => setting.ToggleBtnClick(toggle));
			// FlashToggle alone gets no On and Off children; the others start with On shown and
			// Off hidden.
			if (name == "FlashToggle")
				continue;
			Make("On", toggleObject.transform);
			Make("Off", toggleObject.transform, active: false);
		}

		GameObject infoPanel = Make("InfoPanel", canvas.transform, active: false);
		GetShowInfo info = infoPanel.AddComponent<GetShowInfo>();
		info.gunImage = Make("GunImage", infoPanel.transform).AddComponent<Image>();
		info.name = Label("Name", infoPanel);
		info.gunType = Label("GunType", infoPanel);
		info.orgCountry = Label("OrgCountry", infoPanel);
		info.action = Label("Action", infoPanel);
		info.descrition = Label("Description", infoPanel);
		info.weigth = Label("Weight", infoPanel);
		info.magCapacity = Label("MagCapacity", infoPanel);
		info.barrelLength = Label("BarrelLength", infoPanel);
		info.bulletSize = Label("BulletSize", infoPanel);

		Make("Exit", canvas.transform, active: false);
		// The only Canvas panel that starts shown, with its Animator's BazookaOpen already true.
		Make("PlayBazookaPopUp", canvas.transform).AddComponent<Animator>().SetBool("BazookaOpen", true);
		GameObject rateUsPopUp = Make("RateUsPopUp", canvas.transform, active: false);
		GameObject loadingPanel = Make("LoadingPanel", canvas.transform, active: false);
		Loading loading = loadingPanel.AddComponent<Loading>();
		loading.loadingText = Label("LoadingText", loadingPanel);
		loading.loadingBar = Make("LoadingBar", loadingPanel.transform).AddComponent<Image>();
		// Names the scene whose builder Start registers.
		loading.sceneName = "RocketScene";

		GameObject playPanel = Make("PlayPanel", Make("Canvas1").transform);
		Make("ZoomInOut", playPanel.transform, -3.8f, 2f).AddComponent<Button>();
		Make("FireBtn", playPanel.transform, 3.5f, -1.5f).AddComponent<Button>();
		GameObject scroller = Make("Scroller", playPanel.transform, 0, -2f);
		for (int i = 0; i < gunNames.Length; i++)
			Make(gunNames[i], scroller.transform, -1.5f + 1.5f * i).AddComponent<Button>();
		scroller.transform.Find("Ak47").gameObject.tag = "Ak47";
		Text fireType = Label("FireType", playPanel);
		Text gunName = Label("GunName", playPanel);
		GameObject fps = Make("FPS", playPanel.transform);
		fps.AddComponent<FPSDisplay>().text1 = fps.AddComponent<Text>();
		GameObject messageBox = Make("MessageBox", playPanel.transform);
		messageBox.AddComponent<Image>();
		messageBox.AddComponent<hideMessageBox>();
		Label("Text", messageBox).text = "Tap a gun, then hold the fire button";

		// The land command finds the Ground by this name, and its collider is what each shell is
		// told it hit.
		GameObject ground = Make("Ground", null, 0, -3f);
		ground.AddComponent<Collider2D>();
		ground.AddComponent<DestoryByCollision>();

		GameObject handlerObject = Make("ButtonHandler");
		ButtonHandler handler = handlerObject.AddComponent<ButtonHandler>();
		handlerObject.AddComponent<AudioSource>();
		// All three guns share the one shell prefab. The Pistol has noAuto and the Minigun
		// noSingle, so the Minigun's gunType reads "Machine gun" and the others' read "Rifle".
		handler.Guns = new[] { Gun("Ak47", "AK-47", false, false, shell), Gun("Pistol", "Pistol", true, false, shell), Gun("Minigun", "Minigun", false, true, shell) };
		handler.firelight = flash.GetComponent<Light>();
		handler.firetypetext = fireType;
		handler.DisplayName = gunName;
		handler.scrollerbar = scroller;
		handler.RateUsPopUp = rateUsPopUp;
		handler.LoadingPanel = loadingPanel;
		handler.masterMixer = mixer;
		handler.rateuslink = "market://details?id=placeholder";
	}

	/// <summary>
	/// Builds one gun as a prefab. Its child names (ak47Spark, SpawnPoint, Smoke, Smoke2) are what
	/// State looks up. Host.Prefab takes it out of the scene, so it gets no lifecycle calls and
	/// Find never returns it.
	/// </summary>
	static GameObject Gun(string name, string display, bool noAuto, bool noSingle, GameObject shell)
	{
		GameObject gun = Make(name);
		gun.tag = "Gun";
		gun.AddComponent<Animator>();
		GunInfo info = gun.AddComponent<GunInfo>();
		info.gunDetails = new GunSpec
		{
			gunImage = new Sprite(), name = display, gunType = noSingle ? "Machine gun" : "Rifle", orgCountry = "Placeholder land",
			action = "Gas-operated,Rotating bolt", descrition = "A placeholder gun.", weight = "4 kg", magCapacity = "30",
			barrelLength = "400 mm", bulletSize = "7.62 mm", noAuto = noAuto, noSingle = noSingle, soundRepeatPoint = 1, shell = shell
		};
		// The single clip lasts 0.5 s and the auto clip 3.5 s, so State shows each one's name only
		// for that long after Play.
		info.SingleShot = new AudioClip { name = name + " single", length = 0.5f };
		info.simiShot = new AudioClip { name = name + " auto", length = 3.5f };
		// The spark starts inactive, so State reports spark off until something activates it.
		GameObject spark = Make("ak47Spark", gun.transform, 0.8f, 0.1f, false);
		spark.AddComponent<SpriteRenderer>();
		spark.AddComponent<Autooff>().image = true;
		Make("SpawnPoint", gun.transform, 0.2f, 0.1f);
		Make("Smoke", gun.transform, 0.8f, 0.1f).AddComponent<ParticleSystem>();
		Make("Smoke2", gun.transform, 0.8f, 0.1f).AddComponent<ParticleSystem>();
		Host.Prefab(gun);
		return gun;
	}

	/// <summary>
	/// RocketScene's builder: a Player-tagged object, plus a seat under a truck at x 100 and one
	/// under a jeep at x 300. The jeep flag is set only on the second.
	/// </summary>
	static void BuildRocketScene()
	{
		Make("Player").tag = "Player";
		Make("Seat", Make("Truck", null, 100).transform).AddComponent<DynamicPositioning>();
		Make("Seat", Make("Jeep", null, 300).transform).AddComponent<DynamicPositioning>().jeep = true;
	}
}
