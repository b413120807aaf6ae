// The program's start: a console host that does the engine's part for the scripts in src/. It
// builds each scene's objects in code, as the engine would load them, wires the buttons and hovers
// to the scripts' methods as the scenes would, and drives frames from typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Host {
	/// <summary>
	/// Indexed by Application.loadedLevel in Show, so the order must match the order of the scenes
	/// passed to Engine.Start, where Menu is 0 and Survival is 4.
	/// </summary>
	static readonly string[] sceneNames = { "Menu", "Campaign", "Campaign1", "Campaign2", "Survival" };
	/// <summary>
	/// Handlers are keyed by object name, and a later registration under the same name replaces an
	/// earlier one, so names must be unique within a scene; NewScene empties both maps.
	/// </summary>
	Dictionary<string, Action> clicks = new Dictionary<string, Action>(), hovers = new Dictionary<string, Action>();
	/// <summary>
	/// The text each Text component had when it was last printed, which PrintChanges compares
	/// against.
	/// </summary>
	Dictionary<Text, string> shown = new Dictionary<Text, string>();

	public static void Main(string[] args) {
		// Engine.Start stores this address as Application.absoluteURL.
		Host host = new Host(args.Length > 0 ? args[0] : "http://localhost/game/");
		string line;
		// Stops at the end of input or when Command returns false after "quit".
		while ((line = Console.ReadLine()) != null && host.Command(line)) { }
	}

	/// <summary>Starts the engine on the page's address with the menu loaded, and runs its first frame.</summary>
	public Host(string url) {
		// Each builder makes one scene. The campaign scenes get the player_controller method that
		// their Next button calls; Survival passes null because its branch of Game makes no Next
		// button.
		Engine.Start(url, ("Menu", Menu),
			("Campaign", () => Game(false, pc => pc.Load2Mission())),
			("Campaign1", () => Game(false, pc => pc.Load3Mission())),
			("Campaign2", () => Game(false, pc => pc.LoadOutro())),
			("Survival", () => Game(true, null)));
		// Engine.Start only builds scene 0, so this first frame runs Awake, Start and Update. The
		// scripts can then fill their texts before PrintChanges prints them.
		Engine.Frame();
		PrintChanges();
	}

	/// <summary>Runs one command; false on quit.</summary>
	public bool Command(string line) {
		// Runs of spaces collapse: "  press   W" gives ["press", "W"]. An object name that
		// contains a space can't be addressed.
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// A missing word (IndexOutOfRangeException), a bad number (FormatException) or an unknown
		// key name (ArgumentException from Enum.Parse) is logged here. PrintChanges still runs and
		// the loop goes on.
		try {
			switch (words[0]) {
				// A count of zero or less runs no frame.
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
				// Hold puts the key in both held and down, and Frame clears down at its end.
				// Release then takes it out of held, so the key is down and held for exactly one
				// frame.
				case "press": Engine.Hold(Key(words[1])); Engine.Frame(); Engine.Release(Key(words[1])); break;
				// No frame runs here; the key counts as down and held from the next "frames" on,
				// until "release".
				case "hold": Engine.Hold(Key(words[1])); break;
				case "release": Engine.Release(Key(words[1])); break;
				// The invariant culture makes "0.5" parse the same on any system locale. Frame
				// resets the scroll after this one frame.
				case "scroll": Engine.Scroll(float.Parse(words[1], CultureInfo.InvariantCulture)); Engine.Frame(); break;
				// Click, hover and send run no frame, so effects that depend on Update appear only
				// after the next "frames".
				case "click": Click(words[1]); break;
				// Unknown or inactive names are ignored without a message, unlike click.
				case "hover": if (GameObject.Find(words[1]) != null && hovers.ContainsKey(words[1])) hovers[words[1]](); break;
				case "send": Send(words[1], words[2], words.Length > 3 ? words[3] : null); break;
				case "show": Show(); break;
				case "quit": return false;
				default: Console.WriteLine("Commands: frames N, press KEY, hold KEY, release KEY, scroll N, click NAME, hover NAME, send NAME MESSAGE [ARG], show, quit"); break;
			}
		} catch (Exception e) {
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}
		PrintChanges();
		return true;
	}

	/// <summary>
	/// Case-insensitive, so "space" gives KeyCode.Space. Enum.Parse also accepts a numeric string
	/// as the enum value.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	/// <summary>A button that is not interactable does nothing.</summary>
	void Click(string name) {
		// Find searches only active objects, so a button under an inactive parent reports "Nothing
		// to click".
		GameObject target = GameObject.Find(name);
		// Buttons made non-interactable, such as TryAgainText, are skipped without a message until
		// a script sets interactable.
		if (target == null || !clicks.ContainsKey(name)) Console.WriteLine("Nothing to click: " + name);
		else if (target.GetComponent<Button>() == null || target.GetComponent<Button>().interactable) clicks[name]();
	}

	/// <summary>The messages that pick-ups and other objects send; a whole-number argument goes as an int.</summary>
	static void Send(string name, string message, string arg) {
		// "send Crate TakeDamage 5" passes the int 5. A non-integer argument such as "1.5" goes as
		// a string. With RequireReceiver, the stub logs an error when no script on the object has
		// the method.
		GameObject target = GameObject.Find(name);
		if (target == null) Console.WriteLine("No object: " + name);
		else if (arg == null) target.SendMessage(message, SendMessageOptions.RequireReceiver);
		else if (int.TryParse(arg, out int number)) target.SendMessage(message, number, SendMessageOptions.RequireReceiver);
		else target.SendMessage(message, arg, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// A disabled Canvas on the object or any ancestor hides the text, and so does a zero alpha.
	/// For example, labels under MENUCanvas stay unprinted while that canvas is off, and FinishText
	/// stays unprinted while its alpha is 0.
	/// </summary>
	static bool OnScreen(Text text) {
		for (Transform t = text.transform; t != null; t = t.parent) {
			Canvas canvas = t.gameObject.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled) return false;
		}
		return text.color.a > 0;
	}

	/// <summary>
	/// Engine.Active yields parents before children in build order, so the printed lines follow the
	/// order in which the scene was built.
	/// </summary>
	static IEnumerable<Text> Texts() { return Engine.Active().Select(o => o.GetComponent<Text>()).Where(t => t != null); }

	/// <summary>
	/// Newlines become " / " to keep each text on one console line.
	/// </summary>
	static string Line(Text text) { return text.gameObject.name + ": " + text.text.Replace("\n", " / "); }

	/// <summary>Prints each on-screen text that changed since it was last printed.</summary>
	void PrintChanges() {
		foreach (Text text in Texts().Where(OnScreen)) {
			// A text seen for the first time has no entry and counts as "". Empty texts therefore
			// print nothing until they get content.
			shown.TryGetValue(text, out string last);
			if ((last ?? "") == text.text) continue;
			// The entry is kept while the text is hidden, so a text that reappears unchanged is
			// not printed again.
			shown[text] = text.text;
			Console.WriteLine(Line(text));
		}
	}

	static void Show() {
		// Application.loadedLevel is the index that Engine.LoadPending set from the scene list.
		Console.WriteLine("Scene: " + sceneNames[Application.loadedLevel]);
		// Unlike PrintChanges, this lists every active non-empty text, including ones that are
		// hidden by a disabled canvas or a zero alpha.
		foreach (Text text in Texts().Where(t => t.text != "")) Console.WriteLine("  " + Line(text));
		// Only the game scenes make an object tagged Player, so the menu skips this part.
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null) {
			player_controller pc = player.GetComponent<player_controller>();
			// Lists every opened weapon whose object is active.
			Console.WriteLine("Health: " + pc.Health + ", weapon in hand: " + string.Join(", ", pc.OpenedWeapons.Where(w => w.activeSelf).Select(w => w.name)));
		}
		Console.WriteLine("Cursor: " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden") + "; timeScale: " + Time.timeScale
			+ "; fullscreen: " + Screen.fullScreen + "; quality: " + QualitySettings.GetQualityLevel());
		Console.WriteLine("Canvases: " + string.Join(", ", Engine.Active().Where(o => o.GetComponent<Canvas>() != null).Select(o => o.name + (o.GetComponent<Canvas>().enabled ? " on" : " off"))));
		Console.WriteLine("Playing: " + string.Join(", ", Engine.Active().Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying).Select(a => a.gameObject.name + (a.clip != null ? " " + a.clip.name : ""))));
	}

	static GameObject Make(string name, Transform parent, params Type[] types) {
		// The GameObject constructor puts the object among the scene's roots. Setting a parent
		// then moves it into that parent's children.
		GameObject made = new GameObject(name, types);
		made.transform.parent = parent;
		return made;
	}

	/// <summary>
	/// An alpha of 0 keeps the label out of PrintChanges until a script raises it.
	/// </summary>
	static Text Label(string name, Transform parent, string text, float alpha = 1) {
		Text label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		label.text = text;
		label.color = new Color(1, 1, 1, alpha);
		return label;
	}

	/// <summary>
	/// A label with an Image and a Button. The handler goes under the object's name, so Click finds
	/// it through that name.
	/// </summary>
	GameObject MakeButton(string name, Transform parent, string text, Action click, bool interactable = true) {
		GameObject button = Label(name, parent, text).gameObject;
		button.AddComponent<Image>();
		button.AddComponent<Button>().interactable = interactable;
		clicks[name] = click;
		return button;
	}

	/// <summary>A prefab: an object kept out of the scene, for Instantiate.</summary>
	static GameObject Prefab(string name, params Type[] types) {
		// The constructor added it to Roots. Removing it leaves it out of Active, so Frame, Find
		// and Raycast ignore it while Instantiate can still clone it into the scene.
		GameObject prefab = new GameObject(name, types);
		Engine.Roots.Remove(prefab);
		return prefab;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Each builder calls this first, so handlers and printed texts of the previous scene don't
	/// carry over.
	/// </summary>
	void NewScene() {
		clicks.Clear();
		hovers.Clear();
		shown.Clear();
	}

	/// <summary>The Y8 logo with its "PlayMore" button.</summary>
	GameObject Y8Logo(Transform parent) {
		// Made with a null handler, which the combined click below replaces.
		GameObject logo = MakeButton("Y8Logo", parent, "", null);
		Y8Click y8 = logo.AddComponent<Y8Click>();
		y8.CheckSiteURL = true;
		// The Image starts in col1, the same colour that Y8Click is given as col1.
		logo.GetComponent<Image>().color = y8.col1 = new Color(0.9f, 0.9f, 0.9f, 1);
		y8.col2 = new Color(1, 0.8f, 0.2f, 1);
		// PlayMore is a child of the logo, so Find reaches it only while the logo is active.
		y8.playMore = MakeButton("PlayMore", logo.transform, "More games", y8.ClickedMoreGames);
		// A click runs ClickedLogo and then Clicked.
		clicks["Y8Logo"] = () => { y8.ClickedLogo(); y8.Clicked(); };
		hovers["Y8Logo"] = y8.SwitchHover;
		return logo;
	}

	void Menu() {
		NewScene();
		Transform canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
		IdNetInit idnet = Make("IdNet", null).AddComponent<IdNetInit>();
		Make("Branding", null).AddComponent<BrandingScript>();
		MakeButton("Fullscreen", canvas, "", idnet.ChangeFullscreen);
		MakeButton("LoginButton", canvas, "Login", idnet.LoginCode);
		MakeButton("Leaderboard", canvas, "Leaderboard", idnet.LeaderboardCode);
		MakeButton("Achievements", canvas, "Achievements", idnet.ShowAch);
		MakeButton("QualityUp", canvas, "Quality +", idnet.GphInc);
		MakeButton("QualityDown", canvas, "Quality -", idnet.GphDec);
		// In the menu, "sound" and "music" are plain labels with no click registered, unlike the
		// buttons of the same names in the game's pause menu.
		Label("sound", canvas, "").gameObject.AddComponent<ShowMusicSound>();
		Label("music", canvas, "").gameObject.AddComponent<ShowMusicSound>();
		// Each iteration has its own mode variable in C# foreach, so each lambda below loads its
		// own scene name, "Campaign" or "Survival", which are entries of sceneNames.
		foreach (string mode in new[] { "Campaign", "Survival" }) {
			GameObject button = MakeButton(mode, canvas, mode, null);
			sceneLoader loader = button.AddComponent<sceneLoader>();
			scaleOnHover hover = button.AddComponent<scaleOnHover>();
			hover.onSc = 110;
			hover.offSc = 100;
			clicks[mode] = () => loader.Load(mode);
			hovers[mode] = hover.OnOver;
		}
		Y8Logo(canvas);
		// Built the same way as the Y8 logo: the Image colour and col1 start equal, and the click
		// and hover go to the script.
		GameObject idnetLogo = MakeButton("IdnetLogo", canvas, "", null);
		IDnetClicked idnetClicked = idnetLogo.AddComponent<IDnetClicked>();
		idnetLogo.GetComponent<Image>().color = idnetClicked.col1 = new Color(0.9f, 0.9f, 0.9f, 1);
		idnetClicked.col2 = new Color(1, 0.8f, 0.2f, 1);
		clicks["IdnetLogo"] = idnetClicked.Clicked;
		hovers["IdnetLogo"] = idnetClicked.SwitchHover;
		MakeButton("PreLoaderLogo", canvas, "", BrandingScript.ClickedPreLoader);
		MakeButton("MoreGames", canvas, "More games", BrandingScript.ClickedMoreGames);
		MakeButton("BrandingLogo", canvas, "", BrandingScript.ClickedLogo);
		MakeButton("IdnetLink", canvas, "id.net", BrandingScript.IdnetLink);
	}

	/// <summary>
	/// The weapon hangs under the camera and starts inactive. Its animation clips last 0.5 s
	/// (draw), 0.1 s (fire) and 1 s (reload) of game time, because the stub Animation measures
	/// against Time.time.
	/// </summary>
	static GameObject Weapon(string name, Transform camera, GameObject[] effects, int damage, int maxAmmo, int maxClipAmmo, float reloadTime, bool automatic, bool explosive) {
		GameObject weapon = Make(name, camera, typeof(Animation), typeof(AudioSource));
		player_weapon gun = weapon.AddComponent<player_weapon>();
		gun.Damage = damage;
		gun.MaxAmmo = maxAmmo;
		gun.MaxClipAmmo = maxClipAmmo;
		gun.ShootsReloadTime = reloadTime;
		gun.IsAutomatic = automatic;
		gun.Explosive = explosive;
		gun.EffectsDamage = effects;
		gun.Sounds = new[] { Clip("fire"), Clip("reload"), Clip("draw"), Clip("empty") };
		Animation animation = weapon.GetComponent<Animation>();
		animation.AddClip("draw", 0.5f);
		animation.AddClip("fire", 0.1f);
		animation.AddClip("reload", 1f);
		Make("Effect", weapon.transform, typeof(ParticleSystem));
		weapon.SetActive(false);
		return weapon;
	}

	/// <summary>
	/// Bosses are worth 100 points and others 10; object_enemy adds them to "Score" when it dies.
	/// Bosses are built on prefabs, so they stay out of the scene until something instantiates
	/// them.
	/// </summary>
	static GameObject Enemy(GameObject enemy, Vector3 position, int health, bool boss, float radius) {
		Target(enemy, "Enemy", position, radius);
		object_enemy script = enemy.AddComponent<object_enemy>();
		script.Health = health;
		script.Boss = boss;
		script.Points = boss ? 100 : 10;
		Make("Model", enemy.transform);
		return enemy;
	}

	/// <summary>Tags and places an object with a sphere collider that shots can hit.</summary>
	static GameObject Target(GameObject target, string tag, Vector3 position, float radius) {
		target.tag = tag;
		target.transform.position = position;
		target.AddComponent<SphereCollider>().radius = radius;
		return target;
	}

	/// <summary>A game scene: the player ahead of a line of enemies, the boss spawner, a crate and the terrain behind them.</summary>
	void Game(bool survival, Action<player_controller> next) {
		NewScene();
		// All four weapons share these three prefabs.
		GameObject[] effects = { Prefab("BloodEffect", typeof(ParticleSystem)), Prefab("SparkEffect", typeof(ParticleSystem)), Prefab("DustEffect", typeof(ParticleSystem)) };
		GameObject player = Make("Player", null, typeof(AudioSource));
		player.tag = "Player";
		Transform camera = Make("FirstPersonCharacter", player.transform, typeof(BlurOptimized)).transform;
		camera.gameObject.GetComponent<BlurOptimized>().enabled = false;
		player_controller pc = player.AddComponent<player_controller>();
		pc.survival = survival;
		pc.time = 1200;
		pc.DieSnd = Clip("die");
		pc.AllWeapons = new List<GameObject> {
			Weapon("Pistol", camera, effects, 25, 24, 12, 0.2f, false, false),
			Weapon("Shotgun", camera, effects, 100, 30, 6, 0.8f, false, false),
			Weapon("Rifle", camera, effects, 50, 240, 30, 0.1f, true, false),
			Weapon("Launcher", camera, effects, 100, 2, 1, 0.5f, false, true) };
		// Only the Rifle, at index 2, starts active and opened; the other weapons stay inactive
		// and so take no frames.
		pc.AllWeapons[2].SetActive(true);
		pc.OpenedWeapons = new List<GameObject> { pc.AllWeapons[2] };

		Transform gui = Make("GUI", null, typeof(RectTransform), typeof(Canvas)).transform;
		Label("ScoreText", gui, "");
		Label("AmmoText", gui, "");
		pc._healthImage = Make("HealthBar", gui, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		// FinishText starts transparent, so it is not printed until a script makes it visible.
		Label("FinishText", gui, "", 0);
		Make("DeathScreen", gui, typeof(RectTransform), typeof(Image)).GetComponent<Image>().color = new Color(0, 0, 0, 0);
		MakeButton("TryAgainText", gui, "Try again", pc.TryAgain, false);
		MakeButton("QuitText", gui, "Quit", pc.QuitToMenu, false);
		pc.Y8logo = Y8Logo(gui);
		// Kept inactive, so neither the logo nor its PlayMore child can be found or clicked until
		// pc.Y8logo is set active.
		pc.Y8logo.SetActive(false);
		if (survival) {
			MakeButton("Leaderboard", gui, "Leaderboard", pc.ShowLeaderboard, false);
			MakeButton("Submit", gui, "Submit", pc.SubmitScore, false);
		} else {
			GameObject win = Make("WinScreen", gui, typeof(RectTransform), typeof(Image));
			win.GetComponent<Image>().color = new Color(0, 0, 0, 0);
			Label("FinishMissionsText", win.transform, "You have completed all missions", 0);
			Label("CongratsText", win.transform, "Congratulations!", 0);
			Make("WinPanel", win.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>().enabled = false;
			MakeButton("QuitWinText", win.transform, "Quit", pc.QuitToMenu, false);
			// next is non-null on this branch, because only Survival passes null and Survival
			// takes the other branch.
			MakeButton("Next", win.transform, "Next", () => next(pc));
		}

		Transform menu = Make("MENUCanvas", null, typeof(RectTransform), typeof(Canvas)).transform;
		// Disabling the Canvas hides its texts from PrintChanges but leaves its objects active, so
		// Find still reaches them.
		menu.gameObject.GetComponent<Canvas>().enabled = false;
		MakeButton("Resume", menu, "Resume", pc.ResumeGame);
		// Same names as the menu's labels, but here they are buttons, and the ShowMusicSound
		// script is on the button itself.
		MakeButton("sound", menu, "", pc.SwitchSound).AddComponent<ShowMusicSound>();
		MakeButton("music", menu, "", pc.SwitchMusic).AddComponent<ShowMusicSound>();
		MakeButton("QualityUp", menu, "Quality +", pc.GphInc);
		MakeButton("QualityDown", menu, "Quality -", pc.GphDec);
		MakeButton("Scores", menu, "Leaderboard", pc.LeaderboardCode);
		MakeButton("Menu", menu, "Menu", pc.QuitToMenu);

		Make("SoundHeart", null, typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip("heart");
		Make("Music", null, typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip("music");
		BossSpawning spawner = Make("BossSpawner", null).AddComponent<BossSpawning>();
		spawner.transform.position = new Vector3(0, 0, 40);
		// The bosses sit at the origin of their prefabs, with 500 and 1000 health.
		spawner.firstBoss = Enemy(Prefab("MonsterSpider"), Vector3.zero, 500, true, 1.5f);
		spawner.secondBoss = Enemy(Prefab("QueenSpider"), Vector3.zero, 1000, true, 1.5f);
		pc.BossSpawner = spawner.gameObject;
		// The player is at the origin, and enemies stand along +z at z = 8 + 3i, from 11 for i = 1
		// to 308 for i = 100. With zero angles the stub forward is (0, 0, 1), so a straight shot
		// hits the nearest active enemy. Dead enemies become inactive after their body timer, so
		// later shots pass on to the next enemy.
		for (int i = 1; i <= 100; i++) Enemy(Make("Enemy" + i, null), new Vector3(0, 0, 8 + 3 * i), 100, false, 0.5f);
		// The crate is at 350, past the last enemy, and the terrain's sphere of radius 20 at 400
		// begins at 380, so a forward ray that hits no enemy meets the crate before the terrain.
		Target(Make("Crate", null), "Untagged", new Vector3(0, 0, 350), 1);
		Target(Make("Terrain", null), "Terrain", new Vector3(0, 0, 400), 20);
	}
}
