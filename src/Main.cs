/*
 * Scene-wide singleton that plays a random explosion sound and particle effect at a point, and
 * shakes the camera when the blast is near the vehicle. Update also activates the race manager
 * object once, 40 seconds after the scene starts. Awake stores the instance so mainVehicle and
 * explosionTrigger can reach it through Main.instance.
 */
using UnityEngine;

public class Main : MonoBehaviour {

    public static Main instance;

    public AudioSource audio;

    public AudioClip[] explodeSounds;

    public ParticleSystem[] explosions;

    public mainVehicle vehicle;

    public GameObject raceManager;

    public Camera cam;

    float camShakeX;

    float camShakeY;

    float camShakeTimer;

    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    float delay = 40;

    bool raceStart = true;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The sound copy and particle copy are destroyed once the clip length or particle duration has
    /// passed.
    /// </summary>
    public void addExplosion(Vector3 pos) {
        AudioSource au = (AudioSource)Instantiate(audio, pos, Quaternion.identity);
        au.clip = explodeSounds[Random.Range(0, explodeSounds.Length)];
        au.transform.position = pos;
        au.Play();
        GameObject.Destroy(au.gameObject, au.clip.length);
        ParticleSystem part = (ParticleSystem)Instantiate(explosions[Random.Range(0, explosions.Length)], pos, Quaternion.identity);
        GameObject.Destroy(part.gameObject, part.duration);

        float distance = (vehicle.transform.position - pos).magnitude;
        // Blasts within 100 units shake at full random strength in [0, 1]; from 100 to 170 the
        // strength fades linearly, and beyond 170 there is no shake.
        if (distance < 170) {

            camShakeX = Random.value;
            camShakeY = Random.value;
            if (distance > 100) {

                // At distance 135: 1 - 35 / 70 = 0.5, halving both offsets.
                float shakeScale = 1 - (distance - 100) / (170 - 100);

                camShakeX *= shakeScale;
                camShakeY *= shakeScale;
            }

            camShakeTimer = 3;

        }

    }

    void Update() {
        if (camShakeTimer > 0) {

            Vector3 camTar = cam.transform.position;
            camTar += cam.transform.right * camShakeX;
            camTar += cam.transform.up * camShakeY;
            cam.transform.position = camTar;
            // Flipping the sign and scaling by 0.6 each frame makes the camera jitter back and
            // forth with shrinking steps: 1, -0.6, 0.36, and so on.
            camShakeX *= -0.6f;
            camShakeY *= -0.6f;

            camShakeTimer -= Time.deltaTime;
        }


        // raceStart makes the activation happen only once after the countdown ends.
        if (delay <= 0) {

            if (raceStart) {
                raceManager.SetActive(true);
                raceStart = false;
            }
        } else {
            delay -= Time.deltaTime;
        }
    }





}
