// Replaces the Racing Game Kit (outside code no registry serves): only the members that src/ calls, doing their work.
using UnityEngine;

namespace RacingGameKit {
	public class Race_Camera : MonoBehaviour {
		public class Settings { public float CameraAngle; }

		public Settings GameCameraSettings = new Settings();
		public int view;

		// Steps round the camera's views.
		public void ChangeCamera() { view = (view + 1) % 4; }
	}

	public class SpawnPointItem : MonoBehaviour { }
}

namespace RacingGameKit.RGKCar {
	public class RGKCar_Engine : MonoBehaviour {
		public float throttle, brake, steer;
		public bool UseNitro;
		public string GearAuto = "N";

		// The speed is read back from the Rigidbody each frame, so that zeroing its velocity stops the car.
		void Update() {
			Rigidbody body = GetComponent<Rigidbody>();
			if (GearAuto == "N" && throttle > 0) GearAuto = "D";
			float speed = Mathf.Clamp(body.velocity.magnitude + (throttle * (UseNitro ? 20 : 10) - brake * 20) * Time.deltaTime, 0, 60);
			if (speed == 0 && brake > 0) GearAuto = GearAuto == "D" ? "R" : GearAuto == "R" ? "D" : GearAuto;
			if (GearAuto == "R") speed = -speed;
			transform.rotation = transform.rotation * Quaternion.Euler(0, steer * speed * 3 * Time.deltaTime, 0);
			body.velocity = transform.forward * speed;
			transform.position = transform.position + body.velocity * Time.deltaTime;
		}
	}
}

namespace RacingGameKit.RGKCar.CarControllers {
	public class RGKCar_C2_FreeDrive : MonoBehaviour { }
}

public class SpeedometerUI : MonoBehaviour { }
