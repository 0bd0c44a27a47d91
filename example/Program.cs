// The start: plays the engine's part for the game's scripts. It builds the "Menu" and "Demo"
// scenes as their scene files would, runs 0.02 s frames and turns each typed line into input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Length of one frame in seconds. Run turns "wait s" into Math.Round(s / Step) frames, so
	/// "wait 1" runs 50 frames and "wait 0.26" runs 13.
	/// </summary>
	public const float Step = 0.02f;

	public static void Main()
	{
		// The menu must exist before the first command. The loop ends once Application.Quit has
		// set quitting, as Escape does in the menu, or when input ends and ReadLine gives null.
		Open();
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>Registers the scenes, loads the menu and shows its first frame.</summary>
	public static void Open()
	{
		SceneManager.scenes["Menu"] = Menu;
		SceneManager.scenes["Demo"] = Demo;
		SceneManager.LoadScene("Menu");
		// One frame runs the menu scripts' Awake and Start and prints the first screen.
		Run("wait 0");
	}

	static GameObject Make(string name, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, string text)
	{
		var label = Make(name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A prefab: kept hidden, and copied by Instantiate.</summary>
	static GameObject Prefab(string name, string tag)
	{
		// Hidden, so Frame never sends its scripts Start or Update, while Instantiate gives an
		// active copy. The Collider is what "hit" and "shoot" pass to OnTriggerEnter.
		var go = Make(name, false);
		go.tag = tag;
		go.AddComponent<Collider>();
		return go;
	}

	static void Menu()
	{
		var ads = Make("AdmobManager").AddComponent<AdmobManager>();
		// These ids appear in the ad stub's printed lines, such as "BannerView banner-id shown".
		ads.BannerId = "banner-id";
		ads.InterstitialId = "interstitial-id";
		ads.rewardId = "reward-id";
		var menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
		menu.nextButton = Make("NextButton");
		menu.previousButton = Make("PreviousButton");
		menu.buyButton = Make("BuyButton");
		menu.playerShip = Enumerable.Range(0, 4).Select(i => Make("MenuShip" + i)).ToArray();
		// Price of each menu ship by index: ship 0 is free and ship 1 costs 500.
		menu.prize = new[] { 0, 500, 1000, 2000 };
		menu.prizeText = Label("PrizeText", "0");
		menu.ScoreText = Label("ScoreText", "0");
		menu.soundOnBtn = Make("SoundOnButton");
		menu.soundOffBtn = Make("SoundOffButton");
		menu.rewardMenu = Make("RewardMenu", false);
		menu.levelSelection = Make("LevelSelection", false);
		menu.playerSelection = Make("PlayerSelection");
		menu.UnlockLevel = Enumerable.Range(0, 5).Select(i => Make("UnlockLevel" + i)).ToArray();
		menu.lockLevel = Enumerable.Range(0, 5).Select(i => Make("LockLevel" + i)).ToArray();
	}

	static void Demo()
	{
		var camera = Make("MainCamera");
		// The tag lets Camera.main find it. At height 10, objects at y 0 sit at screen depth 10.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 10, 0);
		var game = Make("GameController").AddComponent<Done_GameController>();
		game.maxText = Label("MaxText", "Max : 1");
		game.playerFireRate = 0.25f;
		var shots = Enumerable.Range(0, 7).Select(i => Prefab("Shot" + i, "Bullet")).ToArray();
		game.playerShip = Enumerable.Range(0, 10).Select(i =>
		{
			var ship = Make("Ship" + (i + 1), i == 0);
			// The shield is the ship's first child, so GetChild(0) reaches it. It starts hidden.
			var shield = Make("Shield", false);
			shield.transform.SetParent(ship.transform);
			shield.AddComponent<OnOffCover>();
			var spawn = Make("ShotSpawn");
			spawn.transform.SetParent(ship.transform);
			// Set after SetParent while the ship is at the origin, so the spawn point sits one
			// unit ahead at (0, 0, 1).
			spawn.transform.position = new Vector3(0, 0, 1);
			var player = ship.AddComponent<Done_PlayerController>();
			player.speed = 10;
			player.tilt = 4;
			player.boundary = new Done_Boundary { xMin = -6, xMax = 6, zMin = -4, zMax = 8 };
			player.shot = shots;
			player.shotSpawn = spawn.transform;
			ship.AddComponent<Rigidbody>();
			ship.AddComponent<AudioSource>();
			ship.AddComponent<Collider>();
			return ship;
		}).ToArray();
		var plane = Make("RewardPlane").AddComponent<RewardPlane>();
		plane.transform.position = new Vector3(0, 0, 6);
		// Thirteen prefabs: three power-ups, then Player1 to Player10. Each is tagged with its own
		// name, and that tag is how "hit" and "shoot" match them.
		plane.reward = new[] { "MoreBullet", "GetCover", "FireRate" }.Concat(Enumerable.Range(1, 10).Select(i => "Player" + i))
			.Select(tag => Prefab(tag, tag)).ToArray();
		Make("ExtraEnemy").AddComponent<ExtraEnemy>();
	}

	public static T Find<T>()
	{
		// The first active match in Engine.objects order wins. With no match the result is
		// default(T).
		return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Runs one typed command, then at least one frame, and shows the screen.</summary>
	public static void Run(string line)
	{
		// Three empty words are appended so word[1] and word[2] can be read for any command. For
		// example, "drop" becomes "drop", "", "", "".
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
		float seconds = 0;
		switch (word[0])
		{
			case "click":
				// "click Level 2" calls Level(2), and "click Next" calls Next with no argument.
				// ToList copies the list first, because a handler may load a scene and change
				// Engine.objects.
				object value = word[2] == "" ? null : int.Parse(word[2]);
				foreach (var go in Engine.objects.Where(go => go.GetComponent<MainMenuManager>() != null || go.GetComponent<AdmobManager>() != null).ToList())
					go.SendMessage(word[1], value);
				break;
			case "fire":
				Input.Hold("Fire1", word[1] == "on");
				break;
			case "drag":
				Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
				Input.Hold("Mouse0", true);
				break;
			case "drop":
				Input.Hold("Mouse0", false);
				break;
			case "key":
				// Parsed without regard to case, so "escape" becomes "Escape". The key is held for
				// one frame and then released, so GetKeyDown sees one press.
				var key = Enum.Parse<KeyCode>(word[1], true).ToString();
				Input.Hold(key, true);
				Engine.Frame(Step);
				Input.Hold(key, false);
				break;
			case "hit":
				var ship = Find<Done_PlayerController>();
				// An active object with that tag is used if there is one. Otherwise the matching
				// reward prefab is copied at the ship's position.
				var pickup = Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == word[1])
					?? Object.Instantiate(Find<RewardPlane>().reward.First(r => r.tag == word[1]), ship.transform.position, Quaternion.identity);
				ship.gameObject.SendMessage("OnTriggerEnter", pickup.GetComponent<Collider>());
				break;
			case "shoot":
				var plane = Find<RewardPlane>();
				// A copy of the first shot, tagged Bullet, is made at the plane, passed to the
				// plane's OnTriggerEnter and then destroyed.
				var bullet = Object.Instantiate(Find<Done_PlayerController>().shot[0], plane.transform.position, Quaternion.identity);
				plane.gameObject.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
				Object.Destroy(bullet);
				break;
			case "wait":
				seconds = float.Parse(word[1]);
				break;
			case "online":
				Application.internetReachability = word[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
		}
		// At least one frame always runs: "wait 0" runs one and "wait 0.2" runs ten.
		for (int i = 0; i == 0 || i < Math.Round(seconds / Step); i++)
			Engine.Frame(Step);
		Console.WriteLine(Screen());
	}

	/// <summary>What the screen would show: the scene, and each active object by name.</summary>
	public static string Screen()
	{
		var shown = Engine.objects.Where(go => go.activeInHierarchy).Select(go =>
			go.GetComponent<Text>() != null ? go.name + " \"" + go.GetComponent<Text>().text + "\""
			: go.GetComponent<Done_PlayerController>() != null ? go.name + " " + go.transform.position + " roll " + (go.transform.rotation.eulerAngles.z + 0f)
			: go.name);
		// Equal entries are merged with a count, so four shot copies print as "Shot0 x4".
		return SceneManager.activeScene + ": " + string.Join(", ", shown.GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
	}
}
