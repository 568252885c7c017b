/*
 * Forwards this object's tk2dButton down, up and press events to signalTo, tagged with this
 * button's id.
 */
using UnityEngine;

public class customButton : MonoBehaviour {

    public customControl signalTo;
    /// <summary>
    /// Must match a case string in customControl's switches, such as "Accel" or "nos"; any other id
    /// is ignored.
    /// </summary>
    public string id;

    void Start() {

        // Needs a tk2dButton on the same object.
        tk2dButton but = GetComponent<tk2dButton>();
        but.ButtonPressedEvent += registerPressEvent;
        but.ButtonDownEvent += registerDownEvent;
        but.ButtonUpEvent += registerUpEvent;

    }

    void registerDownEvent(tk2dButton but) {
        signalTo.triggerDownEvent(id);
    }

    void registerUpEvent(tk2dButton but) {
        signalTo.triggerUpEvent(id);
    }

    void registerPressEvent(tk2dButton but) {
        signalTo.triggerPressEvent(id);


    }

    void Update() {

    }

}
