/*
 * Drives the player car from on-screen buttons or device tilt, and manages the menu screens,
 * nitro, mirror view, opponent spawning and a one-time interstitial. Down and up events set held
 * flags, press events run one-shot actions, and Update turns the flags into brake, throttle and
 * steering each frame. Menu flow: "Startgame" swaps the splash for the control choice; "keypad" or
 * "tilt" sets the steering mode, then runs "init", which shows the controls and resets the car
 * through "FlipCar". Up to six opponents spawn, the first after 15 seconds and then one every 7
 * seconds.
 */
using UnityEngine;

public class customControl : MonoBehaviour {

	public GameObject world;

	public GameObject door;

	public RacingGameKit.RGKCar.RGKCar_Engine myCar;

	public RacingGameKit.Race_Camera raceCam;

	public GameObject brakeLight;

	public GameObject reverseLight;

	bool accel = false;
	bool brake = false;

	bool steerLeft = false;
	bool steerRight = false;

	public GameObject controls;


	public GameObject mainMenu;

	public GameObject splashScreen;

	public GameObject controlScreen;

	public GameObject steeringWheel;

	public RacingGameKit.RGKCar.CarControllers.RGKCar_C2_FreeDrive freeDrive;

	public SpeedometerUI speedoMeter;


	bool useMirror = false;

	bool useTilt = false;

	/// <summary>
	/// Car pose captured in Start and restored by "FlipCar".
	/// </summary>
	Vector3 initPos;
	Quaternion initRot;


	/// <summary>
	/// Seconds of nitro left; set by "nos" and counted down in Update.
	/// </summary>
	float useNitro = 0;

	/// <summary>
	/// Steering goal in [-1, 1] for buttons; tilt can go beyond that.
	/// </summary>
	float targetSteer = 0;

	/// <summary>
	/// Opponents still to spawn.
	/// </summary>
	int numRacer = 6;

	float startDelay = 15;

	public GameObject otherCar;

	public RacingGameKit.SpawnPointItem[] spawnObjects;

	public ScreenShooter screenShot;



	// Use this for initialization
	void Start() {

		AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigTopCenter);
		AVAdMobManager.Instance.CreateAdMobInterstitials();

		initPos = myCar.transform.position;
		initRot = myCar.transform.rotation;

		mainMenu.SetActive(true);
		controls.SetActive(false);

		splashScreen.SetActive(true);
		controlScreen.SetActive(false);

		speedoMeter.enabled = false;

		freeDrive.enabled = false;

	}

	public void triggerDownEvent(string butID) {

		switch (butID) {
			case "Accel":
				accel = true;
				break;
			case "Brake":
				brake = true;
				break;
			case "Steer Left":
				steerLeft = true;
				break;
			case "Steer Right":
				steerRight = true;
				break;
			case "Mirror":
				useMirror = true;
				break;
			case "screenshot":
				screenShot.capture();
				break;

		}
	}



	public void triggerUpEvent(string butID) {
		switch (butID) {
			case "Accel":
				accel = false;
				break;
			case "Brake":
				brake = false;
				break;
			case "Steer Left":
				steerLeft = false;
				break;
			case "Steer Right":
				steerRight = false;
				break;
			case "Mirror":
				useMirror = false;
				// Releasing the mirror button restores the angle that Update keeps at 180 while it
				// is held.
				raceCam.GameCameraSettings.CameraAngle = 0;
				break;
		}
	}



	public void triggerPressEvent(string butID) {
		switch (butID) {
			case "FlipCar":
				// Puts the car back at its start pose, sets gear "N" and clears both velocities so
				// it comes to rest there.
				myCar.transform.rotation = initRot;
				myCar.transform.position = initPos;

				myCar.GearAuto = "N";
				myCar.rigidbody.velocity = Vector3.zero;
				myCar.rigidbody.angularVelocity = Vector3.zero;

				targetSteer = 0;
				useNitro = 0;
				myCar.UseNitro = false;
				break;


			case "Camera":
				raceCam.ChangeCamera();
				break;

			case "nos":
				// Gives 2.5 seconds of nitro.
				useNitro = 2.5f;
				break;

			case "keypad":
				useTilt = false;
				// Both steering modes finish through the shared "init" case.
				triggerPressEvent("init");
				break;

			case "tilt":
				useTilt = true;
				triggerPressEvent("init");
				break;

			case "Startgame":
				splashScreen.SetActive(false);
				controlScreen.SetActive(true);
				break;

			case "init":

				steeringWheel.SetActive(!useTilt);
				speedoMeter.enabled = true;
				mainMenu.SetActive(false);
				controls.SetActive(true);
				// Starts each session from the initial pose.
				triggerPressEvent("FlipCar");
				break;

			case "more games":
				Application.OpenURL("market://search?q=pub:EVRATRO.COM");
				break;


		}

	}



	// Update is called once per frame
	void Update() {

		float carAccel = 0;
		brakeLight.SetActive(false);
		reverseLight.SetActive(false);

		if (brake) {
			brakeLight.SetActive(true);
			// Only in gear "D" does the brake button brake; in other gears it applies full
			// throttle, and in "R" it also lights the reverse light. In "R" the accelerate button
			// brakes instead.
			if (myCar.GearAuto == "D") {
				myCar.brake = 1;
				carAccel = 0;
			} else {
				if (myCar.GearAuto == "R") {
					reverseLight.SetActive(true);
				}
				myCar.brake = 0;
				carAccel = 1;
			}
		} else if (accel) {
			if (myCar.GearAuto == "R") {
				myCar.brake = 1;
			} else {
				myCar.brake = 0;
				carAccel = 1;
			}
		} else {
			myCar.brake = 0;
			carAccel = 0;
		}

		if (useTilt) {

			// A sideways tilt of 0.7 gives full lock; 0.35 gives 0.5. The value is not clamped.
			targetSteer = Input.acceleration.x / 0.7f;
		} else {
			// Both or neither steer buttons held snaps steering to centre.
			if (steerLeft == steerRight) {
				targetSteer = 0;
			} else if (steerLeft) {
				// Moves 0.03 per frame, so 0 to -1 takes about 34 frames. The clamp to [-1, 0]
				// drops any rightward value to 0 at once.
				targetSteer = Mathf.Clamp(targetSteer - 0.03f, -1, 0);
			} else if (steerRight) {
				targetSteer = Mathf.Clamp(targetSteer + 0.03f, 0, 1);
			}
		}

		if (useNitro > 0) {
			useNitro -= Time.deltaTime;
			// UseNitro turns off on the frame the timer runs out.
			myCar.UseNitro = (useNitro > 0);
		}

		// Each frame closes half the throttle gap and 80% of the steering gap, so response depends
		// on frame rate.
		myCar.throttle = Mathf.Lerp(myCar.throttle, carAccel, 0.5f);
		myCar.steer = Mathf.Lerp(myCar.steer, targetSteer, 0.8f);

		if (useMirror) {

			raceCam.GameCameraSettings.CameraAngle = 180;
		}

		if (numRacer > 0) {

			if (startDelay <= 0) {

				// Each spawn picks a random spawn point for a new opponent and then waits 7
				// seconds.
				RacingGameKit.SpawnPointItem spawnPoint = spawnObjects[Random.Range(0, spawnObjects.Length - 1)];

				Instantiate(otherCar, spawnPoint.transform.position, spawnPoint.transform.rotation);

				numRacer--;
				startDelay = 7;
			} else {
				startDelay -= Time.deltaTime;
			}

		}


		// Shows the interstitial once, on the first frame it is ready.
		if (showAdvert) {
			if(AVAdMobManager.Instance.IsAdMobInterstitialReady()) {
				AVAdMobManager.Instance.ShowAdMobInterstitial();
				showAdvert = false;
			}
		}


	}



	bool showAdvert = true;

}
