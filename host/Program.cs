// The console host: does Unity's part for the scripts in src/ on the engine stand-in. It builds the scene in code,
// plays frames of 1/30 s and turns typed commands (one a line on standard input) into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;
using UnityEngine;

/// <summary>
/// Builds the scene and reads commands for both Main and the tests. Every known command plays at
/// least one PlayerLoop frame and then prints the state, so the lines printed after a command show
/// the scene after its frames. An unknown command prints only the usage line.
/// </summary>
public static class Program {
	/// <summary>
	/// Each frame is 1/30 s long. The wait command converts seconds to frames with this value, so
	/// wait 1.5 plays 45 frames.
	/// </summary>
	const float Step = 1f / 30;
	const string Usage = "commands: down NAME, up NAME, tap NAME, wait SECONDS, tilt X, trigger, hit SPEED";

	/// <summary>
	/// Buttons held down, keyed by the typed name. Touch adds the object it found, and LetGo later
	/// uses that stored object rather than searching again. This matters because Find skips hidden
	/// objects: a button whose panel was hidden while it was held can still be released.
	/// </summary>
	static Dictionary<string, GameObject> touched = new Dictionary<string, GameObject>();

	/// <summary>
	/// ReadLine returns null at the end of input, which ends the loop. The scene is launched once
	/// before any command is read.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	// An object of the scene by name, showing or not.
	public static GameObject Get(string name) { return PlayerLoop.Objects.Find(g => g.name == name); }

	/// <summary>
	/// Creates a named object, optionally under a parent, with the given active flag. An inactive
	/// object also hides its children from Find and from the frame loop, because activeInHierarchy
	/// walks up through the parents.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// tk2dButton turns OnMouseDown and OnMouseUp into button events. customButton is given the
	/// object's own name as its id, which is also the name typed in commands.
	/// </summary>
	static void Button(string name, GameObject panel) {
		GameObject g = Make(name, panel);
		g.AddComponent<tk2dButton>();
		g.AddComponent<customButton>().id = name;
	}

	// A launch: a new scene, its first frame and its state. PlayerPrefs stay.
	public static void Start() {
		// NewScene drops every earlier object, so each Start is a full relaunch. The two ad
		// managers are also replaced, so state held in their instances does not carry over from a
		// previous launch.
		PlayerLoop.NewScene();
		touched.Clear();
		AVAdMobManager.Instance = new AVAdMobManager();
		AVHouseAdManager.Manager = new AVHouseAdManager();

		GameObject car = Make("Car");
		RGKCar_Engine engine = car.AddComponent<RGKCar_Engine>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		RGKCar_C2_FreeDrive freeDrive = car.AddComponent<RGKCar_C2_FreeDrive>();
		mainVehicle vehicle = car.AddComponent<mainVehicle>();
		GameObject brakeLight = Make("BrakeLight", car), reverseLight = Make("ReverseLight", car);
		Camera mainCamera = Make("MainCamera").AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0, 5, -10);
		Race_Camera raceCamera = Make("RaceCamera").AddComponent<Race_Camera>();
		Race_Camera menuCamera = Make("MenuCamera").AddComponent<Race_Camera>();

		// Prefabs is inactive, so its children get no Awake, Start or Update calls, and Find
		// cannot see them. A clone of Rival copies Rival's own active flag (true) and has no
		// parent, so the clone shows and runs.
		GameObject prefabs = Make("Prefabs", null, false);
		AudioSource sound = Make("ExplosionSound", prefabs).AddComponent<AudioSource>();
		ParticleSystem explosion = Make("Explosion", prefabs).AddComponent<ParticleSystem>();
		explosion.duration = 2;
		GameObject rival = Make("Rival", prefabs);

		// Inside Program, the simple name Main binds to the method Program.Main. global:: is
		// needed to reach the class Main instead.
		global::Main main = Make("Main").AddComponent<global::Main>();
		main.audio = sound;
		main.explodeSounds = new[] { new AudioClip { name = "Explosion1", length = 1.5f }, new AudioClip { name = "Explosion2", length = 2 } };
		main.explosions = new[] { explosion };
		main.vehicle = vehicle;
		main.raceManager = Make("RaceManager", null, false);
		main.cam = mainCamera;

		GameObject trigger = Make("ExplosionTrigger");
		trigger.AddComponent<explosionTrigger>();
		trigger.AddComponent<BoxCollider>();
		GameObject wreck = Make("Wreck");
		wreck.AddComponent<destructAbleCar>().models = new[] { Make("WreckIntact", wreck), Make("WreckDented", wreck), Make("WreckCrushed", wreck) };

		ScreenShooter shooter = Make("ScreenShooter").AddComponent<ScreenShooter>();
		GameObject menu = Make("MainMenu"), splash = Make("SplashScreen", menu);
		Button("Startgame", splash);
		Button("more games", splash);
		GameObject controlScreen = Make("ControlScreen", menu);
		Button("keypad", controlScreen);
		Button("tilt", controlScreen);
		GameObject houseAd = Make("HouseAd", menu);
		houseAd.AddComponent<MeshRenderer>();
		houseAd.AddComponent<BoxCollider>();
		DynamicAds ad = houseAd.AddComponent<DynamicAds>();
		ad.defaultIcon = new Texture2D(128, 128);
		ad.adSlotPrefix = "menu";
		ad.autoIncrementAd = true;
		ad.closeButton = Make("AdClose", houseAd, false);
		Make("MenuPreview", menu).AddComponent<mainmenuPreviewer>().raceCam = menuCamera;

		GameObject controls = Make("Controls");
		// These names are exactly what commands type, for example tap nos or down Accel.
		foreach (string name in new[] { "Accel", "Brake", "Mirror", "screenshot", "FlipCar", "Camera", "nos" }) Button(name, controls);
		GameObject wheel = Make("SteeringWheel", controls);
		Button("Steer Left", wheel);
		Button("Steer Right", wheel);
		shooter.notIncluded = new[] { controls };
		shooter.forceIncluded = new[] { Make("Watermark", null, false) };

		SpeedometerUI speedometer = Make("Speedometer").AddComponent<SpeedometerUI>();
		SpawnPointItem[] spawnPoints = new SpawnPointItem[3];
		for (int i = 0; i < 3; i++) {
			spawnPoints[i] = Make("SpawnPoint").AddComponent<SpawnPointItem>();
			spawnPoints[i].transform.position = new Vector3(i * 5 - 5, 0, 20);
		}

		customControl game = Make("Game").AddComponent<customControl>();
		game.world = Make("World");
		game.door = Make("Door");
		game.myCar = engine;
		game.raceCam = raceCamera;
		game.brakeLight = brakeLight;
		game.reverseLight = reverseLight;
		game.controls = controls;
		game.mainMenu = menu;
		game.splashScreen = splash;
		game.controlScreen = controlScreen;
		game.steeringWheel = wheel;
		game.freeDrive = freeDrive;
		game.speedoMeter = speedometer;
		game.otherCar = rival;
		game.spawnObjects = spawnPoints;
		game.screenShot = shooter;
		Make("Ads").AddComponent<ingameHandler>();
		// This runs after every object exists. PlayerLoop.Objects also holds inactive objects,
		// unlike GameObject.Find, so buttons on hidden panels are wired to the game as well.
		foreach (GameObject g in PlayerLoop.Objects) {
			customButton button = g.GetComponent<customButton>();
			if (button != null) button.signalTo = game;
		}

		// This first frame runs Awake and Start for the behaviours on active objects. Launch-time
		// effects, such as the start-up ads, therefore happen before the first command arrives.
		PlayerLoop.Frame(Step);
		PrintState();
	}

	public static void Command(string line) {
		// The line is split only at the first space, so names containing spaces stay whole: "down
		// Steer Left" gives ["down", "Steer Left"].
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string name = words.Length > 1 ? words[1] : "";
		float value;
		// Parsing uses the invariant culture, so "1.5" reads the same under any locale. wait, tilt
		// and hit need a number; without one they fall through to the usage line.
		bool number = float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		if (words[0] == "down") {
			Touch(name);
		} else if (words[0] == "up") {
			LetGo(name);
		} else if (words[0] == "tap") {
			// A tap plays two frames, one with the button held and one after it is let go, because
			// Touch and LetGo each play a frame. When Touch refuses, LetGo is skipped.
			if (Touch(name)) LetGo(name);
		} else if (words[0] == "wait" && number) {
			// The frame count is rounded from the seconds: wait 0.03 gives 0.9, which rounds to 1
			// frame. wait 0.01 gives 0.3, which rounds to 0, so no frame plays but the state is
			// still printed.
			for (int i = (int)Math.Round(value / Step); i > 0; i--) PlayerLoop.Frame(Step);
		} else if (words[0] == "tilt" && number) {
			// Only x is set; y and z are zero. The following frame lets behaviours read the new
			// tilt.
			Input.acceleration = new Vector3(value, 0, 0);
			PlayerLoop.Frame(Step);
		} else if (words[0] == "trigger") {
			// Stands in for the car entering the trigger. Every component of ExplosionTrigger that
			// has an OnTriggerEnter method receives the car's collider.
			Get("ExplosionTrigger").SendMessage("OnTriggerEnter", Get("Car").GetComponent<BoxCollider>());
			PlayerLoop.Frame(Step);
		} else if (words[0] == "hit" && number) {
			// The hit speed lies along z alone, so the magnitude of relativeVelocity equals the
			// absolute value of the typed number.
			Get("Wreck").SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, value) });
			PlayerLoop.Frame(Step);
		} else {
			Console.WriteLine(Usage);
			return;
		}
		PrintState();
	}

	/// <summary>
	/// A touch is refused for any object that Find cannot see, whether inactive itself or under an
	/// inactive parent. A refused touch plays no frame and sends no message.
	/// </summary>
	static bool Touch(string name) {
		GameObject g = GameObject.Find(name);
		if (g == null) {
			Console.WriteLine("refused: '" + name + "' is not showing");
			return false;
		}
		// Touching a name that is already held overwrites its entry. SendMessage reaches every
		// component that has an OnMouseDown method.
		touched[name] = g;
		g.SendMessage("OnMouseDown");
		PlayerLoop.Frame(Step);
		return true;
	}

	/// <summary>
	/// An up for a name that is not held prints a note and plays no frame.
	/// </summary>
	static void LetGo(string name) {
		GameObject g;
		if (!touched.TryGetValue(name, out g)) {
			Console.WriteLine("'" + name + "' is not touched");
			return;
		}
		touched.Remove(name);
		g.SendMessage("OnMouseUp");
		PlayerLoop.Frame(Step);
	}

	/// <summary>
	/// Looks everything up by name, so it relies on Start having built Game, HouseAd, MainCamera,
	/// RaceManager and Wreck.
	/// </summary>
	static void PrintState() {
		customControl game = Get("Game").GetComponent<customControl>();
		RGKCar_Engine car = game.myCar;
		MeshRenderer ad = Get("HouseAd").GetComponent<MeshRenderer>();
		Console.WriteLine($"time {Time.realtimeSinceStartup:F2}");
		Console.WriteLine($"showing: splash {game.splashScreen.activeInHierarchy}, control screen {game.controlScreen.activeInHierarchy}, menu {game.mainMenu.activeSelf}, controls {game.controls.activeSelf}, steering wheel {game.steeringWheel.activeInHierarchy}, speedometer {game.speedoMeter.enabled}");
		Console.WriteLine($"car: gear {car.GearAuto}, throttle {car.throttle:F2}, brake {car.brake:F2}, steer {car.steer:F2}, nitro {car.UseNitro}, position {car.transform.position}");
		Console.WriteLine($"lights: brake {game.brakeLight.activeSelf}, reverse {game.reverseLight.activeSelf}");
		Console.WriteLine($"cameras: race view {game.raceCam.view}, angle {game.raceCam.GameCameraSettings.CameraAngle:F2}; main at {Get("MainCamera").transform.position}");
		// Counts every Rival clone still in the scene, whether it is showing or not.
		Console.WriteLine($"race: rivals on the road {PlayerLoop.Objects.Count(g => g.name == "Rival(Clone)")}, race manager active {Get("RaceManager").activeSelf}");
		// The ad counts as showing only when its renderer is enabled and its object is active
		// through all its parents.
		Console.WriteLine($"house ad: showing {ad.enabled && ad.gameObject.activeInHierarchy}, picture {ad.material.mainTexture.width}x{ad.material.mainTexture.height}; wreck model {Get("Wreck").GetComponent<destructAbleCar>().models.First(m => m.activeSelf).name}");
	}
}
