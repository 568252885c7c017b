/*
 * Swaps through damage-stage models as collisions wear down a health pool for each stage. Start
 * hides every model after the first. Each impact at relative speed 2 or more subtracts its speed
 * from the pool. When the pool reaches zero, the next model replaces the current one and the pool
 * refills to 40. On the last model the pool keeps refilling with no further swap. Example: impacts
 * of 15, 15 and 12 leave 25, 10 and then -2, which advances one stage.
 */
using UnityEngine;

public class destructAbleCar : MonoBehaviour {

    public GameObject[] models;

    int modelQueue = 0;

    float phaseHealth = 0;

    float phaseHealthMax = 40;

    float threshold = 2;

    void Start() {
        for (int i = 1; i < models.Length; i++) {
            models[i].SetActive(false);
        }

        phaseHealth = phaseHealthMax;

    }

    void OnCollisionEnter(Collision col) {
        float speed = col.relativeVelocity.magnitude;

        if (speed >= threshold) {
            phaseHealth -= speed;

            if (phaseHealth <= 0) {
                if (modelQueue < models.Length - 1) {
                    models[modelQueue].SetActive(false);
                    models[modelQueue + 1].SetActive(true);
                    modelQueue++;

                }

                phaseHealth = phaseHealthMax;

            }

        }

    }


    // Update is called once per frame
    void Update() {

    }
}
