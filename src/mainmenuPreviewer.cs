/*
 * Slowly orbits the menu camera by adding 0.15 to its angle each frame, so the speed depends on
 * frame rate, and requests house-ad XML from the server at start.
 */
using UnityEngine;

public class mainmenuPreviewer : MonoBehaviour {


    public RacingGameKit.Race_Camera raceCam;

    float initAngle;


    void Start() {

        initAngle = raceCam.GameCameraSettings.CameraAngle;

        AVHouseAdManager.Manager.GetXMLFromServer(false);
    }

    // Update is called once per frame
    void Update() {

        initAngle += 0.15f;
        raceCam.GameCameraSettings.CameraAngle = initAngle;
    }

}
