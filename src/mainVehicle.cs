/*
 * Creates a timed series of explosions around the vehicle after explosionTriggered is called, one
 * every half second through Main.instance.addExplosion.
 */
using System;
using UnityEngine;

public class mainVehicle : MonoBehaviour {

    float delay;

    int explosionNum;
    float explosionDelay = 0.5f;

    void Start() {

    }

    public void explosionTriggered(int num) {

        explosionNum = num;
        // A zero delay fires the first explosion on the next Update. A new call replaces any
        // remaining count.
        delay = 0;
    }

    // Update is called once per frame
    void Update() {
        if (explosionNum > 0) {

            if (delay <= 0) {

                // Each blast lands 3 to 6 units ahead and up to 2 units left or right.
                Main.instance.addExplosion(transform.position + transform.forward * (3 + UnityEngine.Random.value * 3) + transform.right * (UnityEngine.Random.value * 4 - 2));

                explosionNum--;
                delay = explosionDelay;
            } else {
                delay -= Time.deltaTime;
            }


        }
    }
}
