// The start: builds the build's scenes and the Resources assets, loads scene 0, then takes one typed
// command a line until the end of input (see README) and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.SWAT;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Scene builders and the command runner share the static clicks table; Setup must run before Do,
/// since it fills Application.scenes and the level assets and loads scene 0.
/// </summary>
public static class Program {

	/// <summary>
	/// Maps each clickable object to its action and is filled by Button and Page; entries of
	/// unloaded scenes are never removed, but Find only returns objects still in the scene, so
	/// those entries cannot be clicked.
	/// </summary>
	static Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

	public static void Main() {
		Setup();
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Setup() {
		// A scene's index is its place in this list: 0 menu, 1 level select, 2 loading, 3 game.
		Application.scenes = new List<Action> { MainMenu, LevelSelect, LoadingScreen, Game };
		foreach (string clip in new[] { "MianBgm", "GameBgm", "Hurt" })
			Resources.Add("Audio/" + clip, Clip(clip));
		for (int i = 1; i <= 20; i++)
			Level("Levels/Level " + i);
		Level("Challenge/Challenge").AddComponent<SWAT_LevelData>().Missions = Missions(1, 90);
		Level("Survival/Survival").AddComponent<SWAT_LevelData>().Missions = Missions(1, 0);
		// LoadLevel only records the index; the Frame after it runs the load, so scene 0 exists
		// once Setup returns.
		Application.LoadLevel(0);
		Application.Frame();
	}

	/// <summary>
	/// Acts on one command, then runs one frame; wait runs its frames instead.
	/// </summary>
	public static void Do(string line) {
		// Runs of spaces give no empty words, and a blank line returns before the try, so no frame
		// runs for it.
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// A missing word, a bad number or an unknown name throws here; the message prints as
		// "error: ..." and, since Frame sits inside the try, no frame runs for that line.
		try
		{
			switch (words[0])
			{
				case "wait":
					// Seconds times frame rate, rounded: at 30 frames a second "wait 0.3" runs 9
					// frames, "wait 0.04" gives 1.2 and runs 1, and "wait 0" or a negative time
					// runs none.
					for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * Application.targetFrameRate); i > 0; i--)
						Application.Frame();
					return;
				case "click":
					GameObject button = Find(words[1]);
					Collider collider = button.GetComponent<Collider>();
					// && binds before ||, so the click fails if nothing is registered for the
					// object, or if it has a collider that is disabled; objects with no collider,
					// such as labels made by Button, can be clicked while active.
					if (!clicks.ContainsKey(button) || collider && !collider.enabled)
						throw new ArgumentException(words[1] + " can't be clicked");
					clicks[button]();
					break;
				case "key":
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					break;
				case "hit":
					GameObject target = Find(words[1]);
					// Both hooks run when present: the hit handler gets a hit at the target's
					// world position and no bullet, then a SWAT_Status takes the damage; words[2]
					// is parsed only in the second case, so a target without a status needs no
					// amount.
					AS_BulletHiter hiter = target.GetComponent<AS_BulletHiter>();
					if (hiter)
						hiter.OnHit(new RaycastHit { point = target.transform.position }, null);
					SWAT_Status status = target.GetComponent<SWAT_Status>();
					if (status)
						status.ApplyDamage(int.Parse(words[2]));
					break;
				case "mode":
					GameManager.CurrentMode = (GameManager.GameMode)Enum.Parse(typeof(GameManager.GameMode), words[1]);
					break;
				case "load":
					Application.LoadLevel(int.Parse(words[1]));
					break;
				case "look":
					foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
					{
						// Prints every active label's text, sprite's fill and slider's value after
						// its full path, for example "UI Root/GamePlane/Life/LifeBar_Top: fill 1".
						string value = b is UILabel l ? l.text : b is UISprite s ? "fill " + s.fillAmount : b is UISlider v ? "value " + v.value : null;
						if (value != null)
							Console.WriteLine(Path(b.transform) + ": " + value);
					}
					break;
				default:
					throw new ArgumentException("unknown command " + words[0]);
			}
			// Every command but wait is followed by exactly one frame, in which a requested load
			// happens and a pressed key reads as down.
			Application.Frame();
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
	}

	static GameObject Find(string name) {
		// Find skips inactive and destroyed objects and matches a bare name or a path ending such
		// as "Level2/Lock"; the bool test turns a null result into the error.
		GameObject o = GameObject.Find(name);
		if (!o)
			throw new ArgumentException("nothing active is named " + name);
		return o;
	}

	static string Path(Transform t) { return t.parent ? Path(t.parent) + "/" + t.name : t.name; }

	/// <summary>
	/// The parent is set before localPosition, so x is an offset from the parent: Muzzle sits 1 to
	/// the right of Sniper.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0) {
		GameObject o = new GameObject(name);
		if (parent)
			o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, 0, 0);
		return o;
	}

	static UILabel Label(string name, GameObject parent, string text) {
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Button(string name, GameObject parent, Action click) {
		GameObject button = Label(name, parent, name).gameObject;
		clicks[button] = click;
		return button;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// A Resources asset, so it is only copied.
	/// </summary>
	static GameObject Prefab(string path, GameObject o) {
		Resources.Add(path, o);
		return o;
	}

	static void MainMenu() {
		Make("AudioManager").AddComponent<AudioSource>().gameObject.AddComponent<AudioManager>();
		GameObject sniper = Make("Sniper");
		sniper.AddComponent<AudioSource>();
		// Each attack clip carries two events; playing either one sends ShowShootParticle and then
		// Bolt to the sniper's scripts as the clip starts.
		Animation animation = sniper.AddComponent<Animation>();
		foreach (string name in new[] { "Attack01", "Attack02" })
		{
			AnimationClip clip = new AnimationClip { name = name };
			clip.AddEvent(new AnimationEvent { functionName = "ShowShootParticle" });
			clip.AddEvent(new AnimationEvent { functionName = "Bolt" });
			animation.AddClip(clip, name);
		}
		MainMenuSniper s = sniper.AddComponent<MainMenuSniper>();
		s.ShootAudioClip = Clip("Shot");
		s.BoltAudioClip = Clip("Bolt");
		s.ShootParticlePosition = Make("Muzzle", sniper, 1).transform;
		s.ShellSpawn = Make("ShellSpawn", sniper).transform;
		// Flash and shell become Resources assets outside the scene; the component is added after
		// Prefab returns the same object, so the asset has it too.
		s.ShootParticle = Prefab("Menu/Flash", Make("Flash")).AddComponent<ParticleSystem>().transform;
		s.Shell = Prefab("Menu/Shell", Make("Shell")).AddComponent<Rigidbody>().gameObject;
	}

	static void LevelSelect() {
		GameObject root = Make("UI Root");
		LevelUnLocker unlocker = root.AddComponent<LevelUnLocker>();
		// Page1 holds levels 1 to 10 at x -8, and Page2 holds levels 11 to 20 at x 1280, one page
		// width to the right.
		unlocker.Page1 = Page(root, "Page1", -8, 1, unlocker);
		unlocker.Page2 = Page(root, "Page2", 1280, 11, unlocker);
		unlocker.NextPage = Button("NextPage", root, unlocker.ClickNext);
		unlocker.PreviousPage = Button("PreviousPage", root, unlocker.ClickPrevious);
		Button("Back", root, unlocker.BackMain);
	}

	static GameObject Page(GameObject root, string name, float x, int first, LevelUnLocker unlocker) {
		GameObject page = Make(name, root, x);
		// Disabled so the tween's Update does not move the page before something enables it.
		page.AddComponent<TweenPosition>().enabled = false;
		for (int i = first; i < first + 10; i++)
		{
			GameObject level = Make("Level" + i, page);
			level.AddComponent<BoxCollider>();
			GameObject num = Label("Num", level, i.ToString()).gameObject;
			Label("Lock", level, "locked").gameObject.SetActive(i > 1);
			// num is declared inside the loop, so each level's action passes its own Num label
			// rather than the last one.
			clicks[level] = () => unlocker.GoLevel(num);
		}
		return page;
	}

	static void LoadingScreen() {
		GameObject o = Make("Loading");
		Loading loading = o.AddComponent<Loading>();
		loading.slider = Make("Slider", o).AddComponent<UISlider>().transform;
		loading.percetage = Label("Percentage", o, "0%").transform;
		string[] tips = { "Hold your breath before you shoot.", "A car hit scores.", "Barrels explode." };
		loading.Messages = tips.Select((tip, i) => Label("Tip" + (i + 1), o, tip).gameObject).ToArray();
	}

	/// <summary>
	/// Each mission asks for the level's car and a score of 200: the car's 100 and both destructibles' 50.
	/// </summary>
	static SWAT_LevelData.LevelMission[] Missions(int count, int limitTime) {
		// PlayerPos cycles 1, 2, 3 by mission index: mission 0 gets 1 and mission 4 gets 2.
		return Enumerable.Range(0, count).Select(i => new SWAT_LevelData.LevelMission { LimitTime = limitTime, ShootCar = 1, GetScore = 200, PlayerPos = 1 + i % 3 }).ToArray();
	}

	/// <summary>
	/// A level prefab: a car, and a barrel that explodes beside a crate.
	/// </summary>
	static GameObject Level(string path) {
		// Names the prefab after the first slash, so "Levels/Level 7" becomes "Level 7"; with no
		// slash IndexOf gives -1 and the whole path is kept.
		GameObject level = Prefab(path, Make(path.Substring(path.IndexOf('/') + 1)));
		GameObject car = Make("Car", level, 5);
		car.AddComponent<BoxCollider>();
		car.AddComponent<Hit_Car>().HitSound = Clip("CarHit");
		car.AddComponent<CarStatus>();
		foreach (string name in new[] { "Barrel", "Crate" })
		{
			// The barrel sits at x 10 and the crate at 11, one unit apart, with the car at 5; only
			// the barrel explodes.
			GameObject o = Make(name, level, name == "Barrel" ? 10 : 11);
			o.AddComponent<BoxCollider>();
			o.AddComponent<Rigidbody>();
			SWAT_DestructibleObject d = o.AddComponent<SWAT_DestructibleObject>();
			d.score = 50;
			d.CanExplosion = name == "Barrel";
		}
		return level;
	}

	static void Game() {
		GameObject player = Make("Player");
		player.tag = "Player";
		Make("Gun", player).AddComponent<KeepYZRotation>();
		GameObject o = Make("GameManager");
		GameManager gm = o.AddComponent<GameManager>();
		gm.StartPos = new[] { 0, 20, 40 }.Select(x => Make("StartPos", null, x).transform).ToArray();
		gm.LevelDatas = o.AddComponent<SWAT_LevelData>();
		gm.LevelDatas.Missions = Missions(20, 60);
		GameObject ui = Make("UI Root");
		gm.TipPlane = Make("TipPlane", ui);
		Label("Tip", gm.TipPlane, "Destroy the car and score 200");
		Button("Start", gm.TipPlane, gm.StartGame);
		gm.GamePlane = Make("GamePlane", ui).AddComponent<UIInit>();
		Make("LifeBar_Top", Make("Life", gm.GamePlane.gameObject)).AddComponent<UISprite>();
		gm.GamePlane.HurtFlash = Label("Hurt", gm.GamePlane.gameObject, "hurt").gameObject;
		gm.GamePlane.HurtFlash.SetActive(false);
		gm.OverPlane = Make("OverPlane", ui);
		// These start empty; the tests read SUCCESS or FAILED from Title and the results from the
		// Value labels once a game ends.
		gm.OverTitle = Label("Title", gm.OverPlane, "");
		gm.OverStatus = Make("Status", gm.OverPlane);
		foreach (string name in new[] { "Time", "Kills", "Score", "Best" })
		{
			Label(name, gm.OverStatus, name);
			Label(name + "Value", gm.OverStatus, "");
		}
		// Restart and Next both load scene 2, so a new game goes through the loading screen.
		gm.HomeButton = Button("Home", gm.OverPlane, () => Application.LoadLevel(0));
		gm.RestartButton = Button("Restart", gm.OverPlane, () => Application.LoadLevel(2));
		gm.NextButton = Button("Next", gm.OverPlane, () => Application.LoadLevel(2));
		gm.ShowFreeRivive = Make("RevivePlane", ui);
		Button("Revive", gm.ShowFreeRivive, gm.FreeRevive);
		Button("GiveUp", gm.ShowFreeRivive, gm.GameOver);
		gm.MiniMap = Make("MiniMap", ui);
		gm.GunZoom = Make("GunZoom", ui);
		gm.Crosshair = Make("Crosshair", ui);
		gm.ActionCamera = Make("ActionCamera");
		gm.HitHeroParticle = Make("HitHeroParticle").AddComponent<ParticleSystem>();
		gm.EasyTouchControlsCanvas = Make("EasyTouchControls").AddComponent<Canvas>();
	}
}
