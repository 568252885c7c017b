/*
 * Takes screenshots with some objects hidden and others shown. Start records the excluded objects
 * that are active and the forced objects that are inactive, since only those need flipping.
 * capture sets a flag; LateUpdate flips each recorded object and requests the screenshot, and
 * Update flips them again and clears the flag. The list is fixed at Start, so later activity
 * changes are not tracked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenShooter : MonoBehaviour {

    public bool pauseEditor = false;

    bool doCapture;

    public GameObject[] notIncluded;

    public GameObject[] forceIncluded;

    List<GameObject> toggleList = new List<GameObject>();

    void Start() {

        for (int i = 0; i < notIncluded.Length; i++) {

            if (notIncluded[i].activeSelf)
                toggleList.Add(notIncluded[i]);
        }

        for (int i = 0; i < forceIncluded.Length; i++) {

            if (!forceIncluded[i].activeSelf)
                toggleList.Add(forceIncluded[i]);
        }

    }

    public void capture() {
        doCapture = true;
    }

    void LateUpdate() {

        if (doCapture) {

            for (int i = 0; i < toggleList.Count; i++) {

                toggleList[i].SetActive(!toggleList[i].activeSelf);


            }


            // Random.value gives a fraction, producing names such as "screen_shoot_0.42.jpg" that
            // rarely repeat.
            string scrPath = "screen_shoot_" + Random.value + ".jpg";
            Application.CaptureScreenshot(scrPath);

        }


    }

    void Update() {

        if (doCapture) {

            for (int i = 0; i < toggleList.Count; i++) {

                toggleList[i].SetActive(!toggleList[i].activeSelf);


            }
            doCapture = false;
        }
    }
}
