/*
 * Drives the host's own scene end to end under xUnit. xUnit builds a new instance for each test,
 * so the constructor routes console output into a StringWriter and relaunches the scene before
 * every test. Assertions read scene objects by name and count lines in the captured log. Waits are
 * chosen to land just before and just after each timed moment: launch, wait 14.8 and wait 0.4
 * bring the clock to 1/30 + 444/30 and then 456/30 + 1/30 s, bracketing fifteen seconds.
 * PlayerPrefs and other statics are not reset between tests.
 */
using System;
using System.IO;
using System.Linq;
using RacingGameKit;
using RacingGameKit.RGKCar;
using UnityEngine;
using Xunit;

// Each test launches the host's own scene and drives it with the host's commands; the engine is static, so they run in turn.
public class GameTests {
	/// <summary>
	/// Console.SetOut redirects output for the whole process. This log holds everything printed
	/// since this test's launch.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests() {
		Console.SetOut(log);
		Program.Start();
	}

	static void Do(params string[] commands) { foreach (string c in commands) Program.Command(c); }
	static GameObject Get(string name) { return Program.Get(name); }
	static RGKCar_Engine Car { get { return Get("Car").GetComponent<RGKCar_Engine>(); } }
	static Race_Camera RaceCamera { get { return Get("RaceCamera").GetComponent<Race_Camera>(); } }
	/// <summary>
	/// Splitting on the text gives one more piece than there are occurrences. A text logged twice
	/// yields three pieces, so the count is 2.
	/// </summary>
	int Logged(string text) { return log.ToString().Split(new[] { text }, StringSplitOptions.None).Length - 1; }

	[Fact]
	public void MenuLeadsThroughTheControlChoiceIntoTheGame() {
		Do("tap Startgame");
		Assert.False(Get("SplashScreen").activeSelf);
		Assert.True(Get("ControlScreen").activeSelf);
		Do("tap keypad");
		Assert.False(Get("MainMenu").activeSelf);
		Assert.True(Get("Controls").activeSelf && Get("SteeringWheel").activeSelf && Get("Speedometer").GetComponent<SpeedometerUI>().enabled);
		// Relaunches partway through the test so the second control choice starts from a fresh
		// scene.
		Program.Start();
		Do("tap Startgame", "tap tilt");
		Assert.True(Get("Controls").activeSelf && Get("Speedometer").GetComponent<SpeedometerUI>().enabled);
		Assert.False(Get("SteeringWheel").activeSelf);
	}

	[Fact]
	public void AccelDrivesBrakeStopsAndReversesAccelBrakesBackToDrive() {
		Do("tap Startgame", "tap keypad", "down Accel", "wait 1");
		Assert.Equal("D", Car.GearAuto);
		Assert.True(Car.throttle > 0.99f && Car.transform.position.z > 1);
		Do("up Accel", "down Brake");
		Assert.True(Get("BrakeLight").activeSelf);
		Do("wait 1.5");
		float z = Car.transform.position.z;
		Do("wait 0.5");
		Assert.Equal("R", Car.GearAuto);
		Assert.True(Get("ReverseLight").activeSelf && Car.transform.position.z < z);
		Do("up Brake", "down Accel", "wait 2");
		Assert.Equal("D", Car.GearAuto);
		Assert.True(Car.rigidbody.velocity.z > 0);
	}

	[Fact]
	public void SteeringButtonsAndTiltSteer() {
		Do("tap Startgame", "tap keypad", "down Steer Left");
		// Touch plays exactly one frame, so this is the steer value after a single frame with the
		// button held.
		Assert.Equal(-0.024f, Car.steer, 4);
		Do("wait 2");
		Assert.Equal(-1f, Car.steer, 3);
		Do("down Steer Right", "wait 0.5");
		Assert.Equal(0f, Car.steer, 3);
		Program.Start();
		// tilt 0.35 plays one frame, and wait 0.3 adds nine more.
		Do("tap Startgame", "tap tilt", "tilt 0.35", "wait 0.3");
		Assert.Equal(0.5f, Car.steer, 3);
	}

	[Fact]
	public void NitroLastsTwoAndAHalfSeconds() {
		Do("tap Startgame", "tap keypad", "tap nos");
		Assert.True(Car.UseNitro);
		// wait 2.4 is 72 frames and wait 0.2 adds 6 more, so the two checks sit either side of 2.5
		// s.
		Do("wait 2.4");
		Assert.True(Car.UseNitro);
		Do("wait 0.2");
		Assert.False(Car.UseNitro);
		Do("tap nos", "tap FlipCar");
		Assert.False(Car.UseNitro);
	}

	[Fact]
	public void CameraChangesViewAndMirrorLooksBackWhileHeld() {
		Do("tap Startgame", "tap keypad", "tap Camera");
		Assert.Equal(1, RaceCamera.view);
		Do("down Mirror");
		Assert.Equal(180f, RaceCamera.GameCameraSettings.CameraAngle);
		Do("up Mirror");
		Assert.Equal(0f, RaceCamera.GameCameraSettings.CameraAngle);
	}

	[Fact]
	public void FlipCarPutsTheCarBackAsItStarted() {
		Do("tap Startgame", "tap keypad", "down Accel", "down Steer Right", "wait 1", "up Accel", "tap FlipCar");
		Assert.Equal("N", Car.GearAuto);
		Assert.Equal(Vector3.zero, Car.transform.position);
		Assert.Equal(Quaternion.identity, Car.transform.rotation);
		Assert.Equal(0f, Car.rigidbody.velocity.magnitude);
	}

	[Fact]
	public void ScreenshotShowsTheWatermarkInsteadOfTheControls() {
		// Deletes earlier screenshots in the working directory so Single finds only the one made
		// here. The stub writes the names of the objects that were showing, and the test reads
		// that list back.
		foreach (string file in Directory.GetFiles(".", "screen_shoot_*")) File.Delete(file);
		Do("tap Startgame", "tap keypad", "down screenshot");
		string[] shown = File.ReadAllLines(Directory.GetFiles(".", "screen_shoot_*").Single());
		Assert.Contains("Watermark", shown);
		Assert.DoesNotContain("Controls", shown);
		Do("up screenshot");
		Assert.True(Get("Controls").activeSelf);
		Assert.False(Get("Watermark").activeSelf);
	}

	[Fact]
	public void MoreGamesOpensThePublishersStoreSearch() {
		Do("tap more games");
		Assert.Equal(1, Logged("OpenURL market://search?q=pub:EVRATRO.COM"));
	}

	[Fact]
	public void SixRivalsSpawnFromFifteenSecondsEverySeven() {
		// Counts only clones that are showing, unlike the host's state line.
		Func<int> rivals = () => PlayerLoop.Objects.Count(g => g.name == "Rival(Clone)" && g.activeInHierarchy);
		Do("wait 14.8");
		Assert.Equal(0, rivals());
		Do("wait 0.4");
		Assert.Equal(1, rivals());
		Do("wait 6.6");
		Assert.Equal(1, rivals());
		Do("wait 0.4");
		Assert.Equal(2, rivals());
		// By 62.2 s, spawns every 7 s from 15 s would have reached a seventh at 57 s. Expecting 6
		// means the number of rivals stops at six.
		Do("wait 40");
		Assert.Equal(6, rivals());
	}

	[Fact]
	public void BannerAndInterstitialAtStartAndAnotherAtSixtySeconds() {
		// Both of these come from the launch frame played in the constructor.
		Assert.Equal(1, Logged("AdMob banner shows at eAdConfigTopCenter"));
		Assert.Equal(1, Logged("AdMob interstitial showed"));
		Do("wait 59.8");
		Assert.Equal(1, Logged("AdMob interstitial showed"));
		Do("wait 0.4");
		Assert.Equal(2, Logged("AdMob interstitial showed"));
	}

	[Fact]
	public void TriggerSetsOffThreeExplosionsHalfASecondApartAndShakesTheCamera() {
		Vector3 camera = Get("MainCamera").transform.position;
		Do("trigger");
		Assert.Equal(1, Logged("Sound Explosion"));
		Assert.NotEqual(camera, Get("MainCamera").transform.position);
		Do("wait 0.4");
		Assert.Equal(1, Logged("Sound Explosion"));
		Do("wait 0.2");
		Assert.Equal(2, Logged("Sound Explosion"));
		Do("wait 0.6");
		Assert.Equal(3, Logged("Sound Explosion"));
		Do("wait 2");
		Assert.Equal(3, Logged("Sound Explosion"));
	}

	[Fact]
	public void ExplosionFurtherThan170FromTheCarDoesNotShakeTheCamera() {
		Vector3 camera = Get("MainCamera").transform.position;
		// The car starts at the origin, so a point at (0, 0, 171) is just over 170 away.
		Main.instance.addExplosion(new Vector3(0, 0, 171));
		Do("wait 0.5");
		Assert.Equal(1, Logged("Sound Explosion"));
		Assert.Equal(camera, Get("MainCamera").transform.position);
	}

	[Fact]
	public void RaceStartsAfterFortySecondsOnAScreenKeptAwake() {
		// Set to 0 beforehand so the check proves it was the launch that changed it.
		Screen.sleepTimeout = 0;
		Program.Start();
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Do("wait 39.8");
		Assert.False(Get("RaceManager").activeSelf);
		Do("wait 0.4");
		Assert.True(Get("RaceManager").activeSelf);
	}

	[Fact]
	public void WreckChangesModelAfterHitsAddingUpToForty() {
		// Thirty hits of 1.9 total 57 yet leave the intact model, so hits this small do not count
		// toward the forty. Two hits of 20 then change the model.
		for (int i = 0; i < 30; i++) Do("hit 1.9");
		Assert.True(Get("WreckIntact").activeSelf);
		Do("hit 20", "hit 20");
		Assert.False(Get("WreckIntact").activeSelf);
		Assert.True(Get("WreckDented").activeSelf);
		Do("hit 40", "hit 40");
		Assert.False(Get("WreckDented").activeSelf);
		Assert.True(Get("WreckCrushed").activeSelf);
	}

	[Fact]
	public void HouseAdLoadsItsSlotOpensItsStorePageAndMovesOn() {
		// PlayerPrefs survive Program.Start, so values left by earlier tests are cleared before
		// relaunching.
		PlayerPrefs.DeleteAll();
		Program.Start();
		DynamicAds ad = Get("HouseAd").GetComponent<DynamicAds>();
		Func<string> picture = () => { Texture2D t = ad.GetComponent<MeshRenderer>().material.mainTexture; return t.width + "x" + t.height; };
		Assert.Equal("128x128", picture());
		// wait 0.03 rounds to one frame. In that frame the download object raises the image event
		// for each slot in houseads.xml.
		Do("wait 0.03");
		Assert.Equal("256x128", picture());
		Do("tap HouseAd");
		Assert.Equal(1, Logged("Analytics event: House Ad Clicked, menu1, com.example.citydrift, 0"));
		Assert.Equal(1, Logged("OpenURL market://details?id=com.example.citydrift"));
		ad.Hide();
		Assert.Equal("200x100", picture());
		ad.Hide();
		Assert.Equal("180x90", picture());
		ad.Hide();
		Assert.Equal("256x128", picture());
		// Only PlayerPrefs and statics outlive this relaunch, and after it the ad starts at the
		// second picture rather than the first.
		Program.Start();
		Do("wait 0.03");
		ad = Get("HouseAd").GetComponent<DynamicAds>();
		Assert.Equal("200x100", picture());
		ad.canUseFallback = false;
		ad.ReloadAdWithSlotId("menu9");
		// With the fallback turned off, a slot with no entry in the listing leaves loadedAd false.
		Assert.False(ad.loadedAd);
	}

	[Fact]
	public void MenuCameraTurnsWhileTheMenuShows() {
		Func<float> angle = () => Get("MenuCamera").GetComponent<Race_Camera>().GameCameraSettings.CameraAngle;
		Do("wait 1");
		Assert.Equal(4.65f, angle(), 3);
		// The menu camera's angle is recorded as soon as the game has been entered. The following
		// second of frames must leave it unchanged.
		Do("tap Startgame", "tap keypad");
		float stopped = angle();
		Do("wait 1");
		Assert.Equal(stopped, angle());
	}
}
