/*
 * When any collider enters this trigger, it logs and tells the main vehicle to start a burst of
 * numExplosion explosions.
 */
using UnityEngine;

public class explosionTrigger : MonoBehaviour {

    public int numExplosion = 3;

    void Start() {

    }

    void OnTriggerEnter(Collider col) {
        Debug.Log("collide");

        Main.instance.vehicle.explosionTriggered(numExplosion);

    }



    // Update is called once per frame
    void Update() {

    }
}
